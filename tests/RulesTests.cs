/*
 * Unit tests for the standalone rules and math helpers: cat spawn chances, list shuffling, date
 * serials, regex lookup, clamping and angle wrapping, smoothing, matrices and quaternions, cached
 * scene lookups and a low-pass filter. Most tests build their inputs directly and need no running
 * scene. The spawn tests share the static DebugUI values "hour", "dow" and "elapsed", which
 * Dispose puts back to -1 after each test.
 */
using System;
using System.Linq;
using galdelio.common;
using galdelio.data;
using galdelio.ui;
using UnityEngine;
using valretra;
using valtedor;
using Xunit;

namespace tests
{
	public class RulesTests : IDisposable
	{
		// Wednesday, 13:00.
		static readonly DateTime WEDNESDAY_13 = new DateTime(2024, 1, 3, 13, 0, 0);

		public void Dispose()
		{
			// Without this reset, an override set by one spawn test would leak into the next
			// test's result.
			foreach(var key in new[] { "hour", "dow", "elapsed" }) DebugUI.set_int_value(key, -1);
		}

		/// Every table entry is 0 except one per table (50 %, 80 %, 25 %), so only those indices give 0.1.
		static CatGameObjDef make_cat(int hour, int dow, int elapsed)
		{
			var cat = new CatGameObjDef();
			cat.timeTable[hour] = 50;
			cat.dayOfWeekTable[dow] = 80;
			cat.elapsedTable[elapsed] = 25;
			return cat;
		}

		static void assert_near(Vector3 expected, Vector3 actual)
		{
			Assert.True((expected - actual).magnitude < 1e-4f, "expected " + expected + ", got " + actual);
		}

		[Fact]
		public void spawn_probability_is_product_of_percentages()
		{
			Assert.Equal(0.1f, make_cat(5, 2, 3).get_spawn_probability(5, 2, 3), 5);
		}

		[Fact]
		public void spawn_probability_reads_hour_weekday_and_ten_minute_steps()
		{
			// 13:00 on a Wednesday reads as hour 13 and weekday 3, and the elapsed value 35 falls
			// in ten-step slot 3, so all three nonzero entries are hit.
			Assert.Equal(0.1f, make_cat(13, 3, 3).get_spawn_probability(WEDNESDAY_13, 35), 5);
		}

		[Fact]
		public void spawn_probability_uses_debug_overrides()
		{
			DebugUI.set_int_value("hour", 2);
			DebugUI.set_int_value("dow", 5);
			DebugUI.set_int_value("elapsed", 1);
			// The date still says 13, 3 and 3, but this cat is nonzero only at 2, 5 and 1, so 0.1
			// proves that the overrides win.
			Assert.Equal(0.1f, make_cat(2, 5, 1).get_spawn_probability(WEDNESDAY_13, 35), 5);
		}

		[Fact]
		public void spawn_probability_clamps_elapsed_into_table()
		{
			var cat = make_cat(13, 3, 7);
			// The value 500 would be slot 50, and it must land on index 7, the only nonzero
			// elapsed entry.
			Assert.Equal(0.1f, cat.get_spawn_probability(WEDNESDAY_13, 500), 5);
			DebugUI.set_int_value("elapsed", 20);
			// The override of 20 replaces the argument 0 and is clamped to the same index 7.
			Assert.Equal(0.1f, cat.get_spawn_probability(WEDNESDAY_13, 0), 5);
		}

		[Fact]
		public void random_shuffle_keeps_every_item()
		{
			var list = Enumerable.Range(0, 20).ToList();
			list.random_shuffle();
			// Sorting before comparing checks that no item was lost or doubled, whatever order the
			// shuffle left.
			Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(i => i));
		}

		[Fact]
		public void serial_round_trips_date_time()
		{
			// The extra 1234 ticks check that sub-second precision survives the round trip.
			var utc = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc).AddTicks(1234);
			var back = FkUtil.serial_to_date_time(FkUtil.date_time_to_serial(utc));
			Assert.Equal(utc, back);
			Assert.Equal(DateTimeKind.Utc, back.Kind);
			var local = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local);
			// The local time is compared after ToLocalTime, so it must come back as the same
			// instant even if its Kind is different.
			Assert.Equal(local, FkUtil.serial_to_date_time(FkUtil.date_time_to_serial(local)).ToLocalTime());
		}

		[Fact]
		public void match_single_group_gives_first_group_or_empty()
		{
			// Only the first match counts, and only its first group: "12", not "cat12" and not
			// "34".
			Assert.Equal("12", FkUtil.get_match_single_group(@"cat(\d+)", "a cat12 and cat34"));
			Assert.Equal(string.Empty, FkUtil.get_match_single_group(@"dog(\d+)", "a cat12"));
		}

		[Fact]
		public void clamp_keeps_value_in_range()
		{
			Assert.Equal(2, ValteDorUtil.clamp(5, 0, 2));
			Assert.Equal(0, ValteDorUtil.clamp(-1, 0, 2));
			Assert.Equal(1, ValteDorUtil.clamp(1, 0, 2));
		}

		[Fact]
		public void abs_clamp_keeps_sign()
		{
			// The magnitude is kept in [1, 5] and the sign is put back, so -0.5 is raised to -1.
			Assert.Equal(-5f, ValteDorUtil.abs_clamp(-7f, 1f, 5f));
			Assert.Equal(5f, ValteDorUtil.abs_clamp(7f, 1f, 5f));
			Assert.Equal(-1f, ValteDorUtil.abs_clamp(-0.5f, 1f, 5f));
		}

		[Theory]
		[InlineData(190f, -170f)]
		[InlineData(-190f, 170f)]
		[InlineData(90f, 90f)]
		public void round_degree_wraps_into_half_turn(float deg, float expected)
		{
			// 190 - 360 = -170 and -190 + 360 = 170, while 90 is already inside the half turn.
			Assert.Equal(expected, ValteDorUtil.round_degree(deg), 3);
		}

		[Fact]
		public void smooth_step_settles_on_target()
		{
			float x = 0f, v = 0f;
			// The velocity is carried between calls through v. 300 steps of 1/60 make five
			// seconds.
			for(int i = 0; i < 300; i++) x = ValteDorUtil.smooth_step(x, 10f, ref v, 10f, 1f / 60f);
			Assert.Equal(10f, x, 3);
			Assert.Equal(0f, v, 3);
		}

		[Fact]
		public void rotation_z_turns_x_into_y()
		{
			assert_near(new Vector3(0, 1, 0), FkMatrixUtil.rotation_z(Mathf.PI / 2).MultiplyVector(new Vector3(1, 0, 0)));
		}

		/// The first row takes the trace branch of from_matrix, the others each pick another largest diagonal entry.
		[Theory]
		[InlineData(1f, 2f, 3f, 1f)]
		[InlineData(1f, 0f, 0f, 3f)]
		[InlineData(0f, 1f, 0f, 3f)]
		[InlineData(0f, 0f, 1f, 3f)]
		public void quaternion_matrix_round_trip(float ax, float ay, float az, float angle)
		{
			// An angle of 3 rad gives a matrix trace of 1 + 2cos(3) ≈ -0.98, while 1 rad gives
			// about 2.08.
			var q = FkQuaternionUtil.rotation_axis(new Vector3(ax, ay, az).normalized, angle);
			var back = FkQuaternionUtil.from_matrix(FkQuaternionUtil.to_matrix(q));
			// q and -q are the same rotation.
			Assert.Equal(1f, Math.Abs(FkQuaternionUtil.dot(q, back)), 4);
			Assert.Equal(1f, FkQuaternionUtil.length(back), 4);
		}

		[Fact]
		public void quaternion_ln_inverts_exp()
		{
			var v = new Quaternion(0.3f, -0.2f, 0.5f, 0f);
			// |v| = √0.38 ≈ 0.62 is below π, so ln has a single answer and must give v back.
			var back = FkQuaternionUtil.ln(FkQuaternionUtil.exp(v));
			assert_near(new Vector3(v.x, v.y, v.z), new Vector3(back.x, back.y, back.z));
		}

		/// As after a scene reload: the cached EventSystem is gone and the new one is found.
		[Fact]
		public void cached_object_is_found_again_once_destroyed()
		{
			Engine.reset();
			var first = new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			UnityEngine.EventSystems.EventSystem cached = null;
			Assert.Same(first, FkUnityUtil.get_cached_object(ref cached));
			// Destroy only takes effect at the end of a frame, so run_frame is needed before the
			// cached reference reads as gone.
			UnityEngine.Object.Destroy(first.gameObject);
			Engine.run_frame();
			var second = new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
			Assert.Same(second, FkUnityUtil.get_cached_object(ref cached));
		}

		[Fact]
		public void calc_vector_has_length_and_angle()
		{
			assert_near(new Vector3(0, 2, 0), RoomObjectBase.calc_vector(2f, 90f));
			// 2·cos 30° = √3 and 2·sin 30° = 1, so the angle is in degrees and is measured from
			// the x axis.
			assert_near(new Vector3(Mathf.Sqrt(3), 1, 0), RoomObjectBase.calc_vector(2f, 30f));
		}

		[Fact]
		public void low_pass_filter_settles_on_steady_input()
		{
			var filter = new LowPassFilterFloat();
			for(int i = 0; i < 100; i++) filter.update(3f);
			Assert.Equal(3f, filter.get_value(), 3);
		}

		[Fact]
		public void low_pass_filter_keeps_three_steps_of_history()
		{
			var filter = new LowPassFilterFloat();
			filter.reset(0f);
			// With all history zero, only the newest input's coefficient counts, so a0 ≈ 0.0985.
			Assert.Equal(0.0985f, filter.update(1f), 0.0005f);
			// a0 + a1 - b1 * y0: the older inputs and outputs are still zero.
			Assert.Equal(0.451f, filter.update(1f), 0.0005f);
		}
	}
}

/*
 * Checks that the game's data tables agree with each other and with the prefabs in Resources. Each
 * cat in CatDefList must have a book entry under its own key and a pose list. Every pose folder
 * and book key must have a prefab that carries a sprite, and book keys also need a "_silhouette"
 * prefab. The star values must include at least three cats of one star or less and cats of 4 and 5
 * stars, and AppConfig's fusuma thresholds must be 4 and 5. The constructor resets the engine, and
 * xUnit builds a new instance for each test, so no test sees another's objects.
 */
using System.Linq;
using galdelio.data;
using UnityEngine;
using valretra;
using Xunit;

namespace tests
{
	public class DataTests
	{
		/// <summary>
		/// The same folders, in the same order, that the anim check screen walks through in
		/// EntryTests.
		/// </summary>
		static readonly string[] ANIM_CHECK_FOLDERS = { "G0001", "check_0001", "check_0002", "check_0003", "check_0004", "check_0005" };

		public DataTests()
		{
			Engine.reset();
		}

		/// Loads the prefab the way the game does and checks it shows a sprite.
		static void assert_sprite_prefab(string folder, string name)
		{
			// The Resources.Load check comes first so that a missing prefab fails with its path in
			// the message rather than somewhere inside the instantiation.
			string path = folder + "/" + name;
			Assert.True(Resources.Load<GameObject>(path) != null, "missing prefab " + path);
			var renderer = FkUnityUtil.instantiate_from_resources(folder, name).GetComponent<SpriteRenderer>();
			Assert.True(renderer != null && renderer.sprite != null, "no sprite in " + path);
		}

		static int[] cat_stars()
		{
			// The stars follow the order of get_cats, each looked up through the book entry that
			// has the cat's key.
			return CatDefList.instance.get_cats().Select(c => BookDefList.instance.get_item(c.key).star).ToArray();
		}

		/// <summary>
		/// The book entry must carry the same key it was fetched with, and the cat's spriteDir must
		/// name a non-empty pose list.
		/// </summary>
		[Fact]
		public void every_cat_has_book_entry_and_poses()
		{
			foreach(var cat in CatDefList.instance.get_cats())
			{
				Assert.Equal(cat.key, BookDefList.instance.get_item(cat.key).key);
				Assert.NotEmpty(CatPauseInfoList.instance.get_pause_info(cat.spriteDir).pauses);
			}
		}

		[Fact]
		public void anim_check_folders_have_poses()
		{
			foreach(var folder in ANIM_CHECK_FOLDERS)
			{
				Assert.NotEmpty(CatPauseInfoList.instance.get_pause_info(folder).pauses);
			}
		}

		[Fact]
		public void every_pose_has_prefab()
		{
			foreach(var folder in CatPauseInfoList.instance.get_keys())
			{
				foreach(var pose in CatPauseInfoList.instance.get_pause_info(folder).pauses)
				{
					// Gives paths such as "Prefabs/RoomCat/<folder>/<pose>", one prefab for each
					// pose name.
					assert_sprite_prefab("Prefabs/RoomCat/" + folder, pose);
				}
			}
		}

		[Fact]
		public void every_book_key_has_prefab_and_silhouette()
		{
			for(int i = 0; i < BookDefList.instance.num_of_items(); i++)
			{
				string key = BookDefList.instance.get_item(i).key;
				assert_sprite_prefab("Prefabs/BookCat", key);
				// The silhouette is the sprite the book shows for a cat that has not been met yet.
				assert_sprite_prefab("Prefabs/BookCat", key + "_silhouette");
			}
		}

		[Fact]
		public void first_visit_finds_three_common_cats()
		{
			// The first visit's list is three distinct cats of one star or less, so fewer than
			// three such cats could not fill it.
			Assert.True(cat_stars().Count(s => s <= 1) >= 3);
		}

		[Fact]
		public void fusuma_levels_are_reachable()
		{
			var stars = cat_stars();
			// Stars 4 and 5 must both occur, or the fusuma thresholds checked below could never be
			// reached.
			Assert.Contains(4, stars);
			Assert.Contains(5, stars);
		}

		[Fact]
		public void app_config_holds_fusuma_thresholds()
		{
			Assert.Equal(4f, AppConfig.instance.data.fusumaThreshouldMid);
			Assert.Equal(5f, AppConfig.instance.data.fusumaThreshouldHi);
		}

		[Theory]
		[InlineData("Prefabs/Room", "rug")]
		[InlineData("Prefabs/Room", "tower")]
		[InlineData("Prefabs/Room", "tower_foreground")]
		[InlineData("Prefabs/Room", "window")]
		[InlineData("Prefabs/Room", "ceil")]
		[InlineData("Prefabs/Room", "wall")]
		[InlineData("Prefabs/Room", "floor")]
		[InlineData("Prefabs/Room", "corridor")]
		[InlineData("Prefabs/Room", "fusuma_l")]
		[InlineData("Prefabs/Room", "fusuma_l_mid")]
		[InlineData("Prefabs/Room", "fusuma_l_hi")]
		[InlineData("Prefabs/Room", "fusuma_r")]
		[InlineData("Prefabs/Room", "fusuma_r_mid")]
		[InlineData("Prefabs/Room", "fusuma_r_hi")]
		[InlineData("Prefabs/Room", "cat_heap")]
		[InlineData("Prefabs/Room", "kotatu_open")]
		[InlineData("Prefabs/Room", "kotatu_close")]
		[InlineData("Prefabs/Fx", "fx_cat")]
		[InlineData("Prefabs/Fx", "fx_smoke")]
		[InlineData("Prefabs/Fx", "fx_tap_prompt")]
		public void room_and_fx_prefabs_load(string folder, string name)
		{
			assert_sprite_prefab(folder, name);
		}
	}
}

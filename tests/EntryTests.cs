/*
 * Drives the Splash and Entry scenes and the screens opened from the title through PlayerTest's
 * run commands, then checks the scene, UI texts, AudioSource settings, save data and the lines
 * written to Debug.lines. Most tests store Debug.lines.Count as a mark before an action and look
 * only at the lines logged after it, so earlier ad and sound lines don't count.
 * Commands.start(m_folder) restarts the game on the same save folder, which is how persistence
 * across runs is checked. The helpers read state directly: on and text find objects by name, fade
 * takes the strongest alpha drawn by GUI, and logo reads the logo's anchored position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using galdelio.data;
using galdelio.game;
using galdelio.ui;
using player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace tests
{
	/// The screens as a player runs them from the start, each on a fresh save folder.
	public class EntryTests : PlayerTest
	{
		/// <summary>
		/// The exact lines the ad banner logs when it is shown or hidden; tests compare whole
		/// lines, so any change to the wording breaks them.
		/// </summary>
		const string AD_SHOWN = "Ad YOUR_AMOAD_SID: shown";
		const string AD_HIDDEN = "Ad YOUR_AMOAD_SID: hidden";

		/// <summary>
		/// True when GameObject.Find finds an object by that name.
		/// </summary>
		static bool on(string name) { return GameObject.Find(name) != null; }

		static string text(string name) { return find<Text>(name).text; }

		/// <summary>
		/// The highest alpha among the colors GUI drew; DefaultIfEmpty makes it 0 when nothing was
		/// drawn, so a finished fade reads 0.
		/// </summary>
		static float fade { get { return GUI.drawn_colors.Select(c => c.a).DefaultIfEmpty(0f).Max(); } }

		static Vector2 logo { get { return find<RectTransform>("Logo").anchoredPosition; } }

		/// The ad lines logged since the mark, in order.
		static string[] ads_since(int mark) { return log_since(mark).Where(l => l.StartsWith("Ad ")).ToArray(); }

		/// The sprite of the tutorial page that is on the screen.
		static string tutorial_page()
		{
			// Single throws unless exactly one page image is on screen, so this also proves that
			// the pager shows one page.
			return find<TutorialPager>("TutorialPager").GetComponentsInChildren<Image>()
				.Where(i => TouchInput.on_screen(i.gameObject)).Select(i => i.sprite.name).Single();
		}

		static string[] sprites_under(string name)
		{
			// Sorted so that the result doesn't depend on the order of the children.
			return find<Transform>(name).GetComponentsInChildren<SpriteRenderer>().Select(r => r.sprite.name).OrderBy(s => s).ToArray();
		}

		static string[] poses(string folder)
		{
			return CatPauseInfoList.instance.get_pause_info(folder).pauses.OrderBy(s => s).ToArray();
		}

		/// Mean over every hour and weekday of the cat's chance at that elapsed step.
		static float mean_probability(CatGameObjDef cat, int step)
		{
			float sum = 0f;
			// 24 hours times 7 weekdays gives the 168 combinations that are averaged.
			for(int h = 0; h < 24; h++) for(int d = 0; d < 7; d++) sum += cat.get_spawn_probability(h, d, step);
			return sum / 168f;
		}

		/// <summary>
		/// Parsed with the current culture, so the decimal separator is read the way the running
		/// culture writes it.
		/// </summary>
		static float number(string s) { return float.Parse(s, System.Globalization.CultureInfo.CurrentCulture); }

		/// <summary>
		/// The splash is still up at 0.9 s with the logo at the origin, and Entry has opened by 1.1
		/// s.
		/// </summary>
		[Fact]
		public void splash_places_logo_then_opens_entry_after_its_duration()
		{
			run("wait 0.9");
			Assert.Equal("Splash", scene);
			Assert.Equal(Vector2.zero, logo);
			run("wait 0.2");
			Assert.Equal("Entry", scene);
		}

		/// <summary>
		/// A 1920x1080 screen is turned to 1080x1920 with landscape rotation off and the logo at
		/// the origin. A 2560x1600 screen keeps its size, allows landscape and moves the logo to
		/// (-8, -64). Both cases reach Entry with orientation set back to AutoRotation.
		/// </summary>
		[Theory]
		[InlineData(1920, 1080, 1080, 1920, false, 0, 0)]
		[InlineData(2560, 1600, 2560, 1600, true, -8, -64)]
		public void splash_turns_landscape_phones_to_portrait_but_not_tablets(int w, int h, int turned_w, int turned_h, bool landscape_allowed, float x, float y)
		{
			run("screen " + w + " " + h, "wait 0.1");
			Assert.Equal(turned_w, Screen.width);
			Assert.Equal(turned_h, Screen.height);
			Assert.Equal(new Vector2(x, y), logo);
			Assert.Equal(landscape_allowed, Screen.autorotateToLandscapeLeft);
			run("wait 1");
			Assert.Equal("Entry", scene);
			Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
		}

		[Fact]
		public void title_fades_in_with_bgm_and_shows_whats_new_then_ads()
		{
			int mark = Debug.lines.Count;
			run("wait 1.1");
			Assert.Equal("Entry", scene);
			// At 1.1 s the title is still fading in, above half alpha, with input off; by 2.5 s
			// the fade has fully gone.
			Assert.True(fade > 0.5f, "fade " + fade);
			Assert.False(input_on);
			run("wait 1.4");
			Assert.Equal(0f, fade);
			Assert.Contains("Sound Bgm: play bgm_title after 0 s (volume 1)", log_since(mark));
			Assert.Equal(Resources.Load<TextAsset>("Text/whats_new").text, text("WhatsNewText"));
			// Showing What's New stores the app version, which is what keeps it from showing again
			// (see the next test).
			Assert.Equal(Application.version, GameDataManager.instance.playData.whatsNewVersion);
			// The ad stays hidden while What's New is up and appears only after it is closed.
			Assert.DoesNotContain(AD_SHOWN, log_since(mark));
			run("tap WhatsNewClose", "wait 1");
			Assert.False(on("WhatsNewUI(Clone)"));
			Assert.Contains(AD_SHOWN, log_since(mark));
		}

		[Fact]
		public void whats_new_shows_once_per_version_until_cleared()
		{
			// After a restart on the same save, What's New stays away and the last ad line is
			// "shown". ClearWhatsNew on the debug panel makes the following restart show it again.
			to_title();
			Commands.start(m_folder);
			int mark = Debug.lines.Count;
			run("wait 2.5");
			Assert.False(on("WhatsNewUI(Clone)"));
			Assert.Equal(AD_SHOWN, ads_since(mark).Last());
			run("tap OpenDebug", "tap ClearWhatsNew", "tap DebugClose");
			Commands.start(m_folder);
			run("wait 2.5");
			Assert.True(on("WhatsNewUI(Clone)"));
		}

		[Fact]
		public void input_is_ignored_while_the_title_fades_in()
		{
			run("wait 1.1");
			int mark = Debug.lines.Count;
			// run returns the reply to the command; while the title fades in it is "input is off".
			// The absence of a "hidden" ad line afterwards confirms that the Start tap had no
			// effect.
			Assert.Equal("input is off", run("tap Start"));
			run("wait 2");
			Assert.False(on("TutorialUI(Clone)"));
			Assert.DoesNotContain(AD_HIDDEN, log_since(mark));
		}

		[Fact]
		public void start_pages_the_tutorial_by_buttons_taps_and_swipes_then_loads_the_game()
		{
			to_title();
			run("tap Start", "wait 1");
			Assert.Equal("tutorial_1", tutorial_page());
			Assert.False(on("TutorialPrev"));
			int mark = Debug.lines.Count;
			run("tap TutorialNext", "wait 1");
			Assert.Equal("tutorial_2", tutorial_page());
			run("tap TutorialPrev", "wait 1");
			Assert.Equal("tutorial_1", tutorial_page());
			// A tap on the pager moves from page 1 to page 2, and a swipe of -600 moves on to page
			// 3. A swipe of 600 goes back one page, and TutorialStart exists only on the last
			// page.
			run("tap TutorialPager", "wait 1", "swipe TutorialPager -600", "wait 1");
			Assert.Equal("tutorial_3", tutorial_page());
			Assert.False(on("TutorialNext"));
			run("swipe TutorialPager 600", "wait 1");
			Assert.Equal("tutorial_2", tutorial_page());
			Assert.False(on("TutorialStart"));
			// Five page changes so far: Next, Prev, the pager tap, and the two swipes, each with
			// one se_page sound.
			Assert.Equal(5, log_since(mark).Count(l => l.StartsWith("Sound Se: one shot se_page")));
			run("tap TutorialNext", "wait 1", "tap TutorialStart");
			// The tutorial version is saved on the TutorialStart tap, before the scene changes.
			// The scene is still Entry 0.5 s later and Game by 1 s.
			Assert.Equal(TutorialUI.TUTORIAL_VERSION, GameDataManager.instance.playData.tutorialVersion);
			run("wait 0.5");
			Assert.Equal("Entry", scene);
			run("wait 0.5");
			Assert.Equal("Game", scene);
		}

		[Fact]
		public void a_tap_on_the_last_page_starts_and_later_starts_skip_the_tutorial()
		{
			to_title();
			// From page 1, three pager taps give page 2, page 3, and then a start from the last
			// page. Because the tutorial version was saved, the later Start goes to Game without
			// TutorialUI.
			run("tap Start", "wait 1", "tap TutorialPager", "wait 1", "tap TutorialPager", "wait 1", "tap TutorialPager", "wait 1.5");
			Assert.Equal("Game", scene);
			Commands.start(m_folder);
			run("wait 2.5", "tap Start", "wait 0.5");
			Assert.False(on("TutorialUI(Clone)"));
			run("wait 1");
			Assert.Equal("Game", scene);
		}

		[Fact]
		public void settings_change_the_sound_at_once_and_are_kept_after_closing()
		{
			to_title();
			run("tap Settings", "wait 1");
			// Opened from the title, the settings have no SettingsMenu button; in the Game scene
			// it is SettingsClose that is missing.
			Assert.False(on("SettingsMenu"));
			// The slider and toggle change the AudioSources at once. After closing and restarting,
			// both the sources and the controls show the saved values.
			run("set bgmSlider 0.25", "set seMute on");
			Assert.Equal(0.25f, find<AudioSource>("Bgm").volume, 4);
			Assert.True(find<AudioSource>("Se").mute);
			run("tap SettingsClose", "wait 1");
			Assert.False(on("SettingsUI(Clone)"));
			Commands.start(m_folder);
			run("wait 2.5", "tap Settings", "wait 1");
			Assert.Equal(0.25f, find<AudioSource>("Bgm").volume, 4);
			Assert.True(find<AudioSource>("Se").mute);
			Assert.Equal(0.25f, find<Slider>("bgmSlider").value, 4);
			Assert.True(find<Toggle>("seMute").isOn);
		}

		[Fact]
		public void master_volume_scales_both_channels_and_its_mute_silences_both()
		{
			to_title();
			run("tap Settings", "wait 1", "set masterSlider 0.5", "set bgmSlider 0.5");
			// Bgm plays at master times its own slider: 0.5 × 0.5 = 0.25. Se's slider is
			// untouched, so its 0.5 comes from master alone.
			Assert.Equal(0.25f, find<AudioSource>("Bgm").volume, 4);
			Assert.Equal(0.5f, find<AudioSource>("Se").volume, 4);
			// Mute works as master OR channel. Master mute silences both, and lifting it leaves
			// Bgm muted by its own toggle while Se plays again.
			run("set masterMute on");
			Assert.True(find<AudioSource>("Bgm").mute && find<AudioSource>("Se").mute);
			run("set bgmMute on", "set masterMute off");
			Assert.True(find<AudioSource>("Bgm").mute);
			Assert.False(find<AudioSource>("Se").mute);
		}

		[Fact]
		public void debug_cat_count_decides_the_next_visit_and_its_time_is_shown()
		{
			to_title();
			int mark = Debug.lines.Count;
			// Three Spawn+ taps read 2, so the count starts one below zero. The game tests'
			// set_debug taps value + 1 times for this reason.
			run("tap OpenDebug", "tap Spawn+", "tap Spawn+", "tap Spawn+");
			Assert.Equal("出現数 2", text("Spawn"));
			// "---" shows while no kotatu opening has been saved yet.
			Assert.Equal("Last KOTATU Open ---", text("LastSpawn"));
			run("tap DebugClose");
			Assert.False(on("DebugUI"));
			// Opening the debug panel hides the ad, and closing it shows the ad again.
			Assert.Equal(new[] { AD_HIDDEN, AD_SHOWN }, ads_since(mark));
			run("tap Start", "wait 1", "tap TutorialNext", "wait 1", "tap TutorialNext", "wait 1", "tap TutorialStart", "wait 4", "tap Kotatu", "wait 6");
			// The forced count of 2 gives two filled holders and two cats with saved encounters,
			// even though a plain first visit brings three.
			Assert.Equal(2, find<RoomCatSpawner>("CatSpawner").GetComponentsInChildren<RoomCatHolder>().Count(c => c.has_cat()));
			Assert.Equal(2, CatDefList.instance.get_keys().Count(k => GameDataManager.instance.get_encount_times(k) > 0));
			Commands.start(m_folder);
			run("wait 2.5", "tap OpenDebug");
			// After the restart the saved opening time is printed, beginning with the current year
			// and a slash.
			Assert.StartsWith("Last KOTATU Open " + DateTime.Now.Year + "/", text("LastSpawn"));
		}

		[Fact]
		public void debug_hour_weekday_and_elapsed_reach_the_spawn_probability()
		{
			// A cat with a single entry in each table: hour 3 at 50, weekday 2 at 80, elapsed step
			// 7 at 25.
			var cat = new CatGameObjDef();
			cat.timeTable[3] = 50;
			cat.dayOfWeekTable[2] = 80;
			cat.elapsedTable[7] = 25;
			to_title();
			// Four Hour+ taps read 3 and three DayOfWeek+ taps read 火 (index 2), because both
			// start one below zero. Ten Elapsed+ taps stop at 7.
			run("tap OpenDebug", "tap Hour+", "tap Hour+", "tap Hour+", "tap Hour+", "tap DayOfWeek+", "tap DayOfWeek+", "tap DayOfWeek+");
			for(int i = 0; i < 10; i++) run("tap Elapsed+");
			Assert.Equal("時刻 3", text("Hour"));
			Assert.Equal("曜日 火", text("DayOfWeek"));
			Assert.Equal("経過 7", text("Elapsed"));
			// The time passed in has hour 20 and a weekday other than 2, neither of which has an
			// entry, and step 0 is passed. Only the forced values therefore give 0.5 × 0.8 × 0.25
			// = 0.1.
			Assert.Equal(0.1f, cat.get_spawn_probability(new DateTime(2024, 1, 6, 20, 0, 0), 0), 5);
			// A tap on the Hour label clears the forced hour ("なし"), so the real hour 20 is read
			// and the result drops to 0.
			run("tap Hour");
			Assert.Equal("時刻 なし", text("Hour"));
			Assert.Equal(0f, cat.get_spawn_probability(new DateTime(2024, 1, 6, 20, 0, 0), 0));
		}

		[Fact]
		public void debug_opens_every_book_entry_and_resets_the_save()
		{
			to_title();
			run("tap OpenDebug", "tap BookFullOpen");
			Commands.start(m_folder);
			run("wait 2.5");
			// BookFullOpen sets each cat's encounter count to 1, and the counts are still there
			// after a restart.
			Assert.All(CatDefList.instance.get_keys(), k => Assert.Equal(1, GameDataManager.instance.get_encount_times(k)));
			// ResetSave clears the encounters at once. After the next restart What's New shows
			// again, as it does on a new save.
			run("tap OpenDebug", "tap ResetSave");
			Assert.DoesNotContain(CatDefList.instance.get_keys(), k => GameDataManager.instance.get_encount_times(k) > 0);
			Commands.start(m_folder);
			run("wait 2.5");
			Assert.True(on("WhatsNewUI(Clone)"));
			Assert.Equal(0, GameDataManager.instance.get_encount_times(CatDefList.instance.get_keys()[0]));
		}

		[Fact]
		public void simulations_tally_each_cats_share_and_the_average_count_per_step()
		{
			var cats = CatDefList.instance.get_cats();
			to_title();
			int mark = Debug.lines.Count;
			run("tap OpenSimMode", "tap SimRun");
			// Each row reads "key : count ( share % ) [ rate % ]". Group 3 is the cat's share of
			// all the cats counted, and group 4 is compared against the cat's mean chance.
			var rows = Regex.Matches(text("SimText"), @"(\S+) :\s+(\d+)\s+\( (\S+) ?% \)\s+\[ (\S+) ?% \]").Cast<Match>().ToArray();
			Assert.Equal(BookDefList.instance.num_of_items(), rows.Length);
			// The shares must add up to 100 once both sides are rounded to whole numbers
			// (precision 0).
			Assert.Equal(100f, rows.Sum(r => number(r.Groups[3].Value)), 0);
			foreach(var cat in cats)
			{
				var row = rows.Single(r => r.Groups[1].Value == cat.key);
				// The expected rate is the cat's chance averaged over all hours, weekdays and the
				// 8 elapsed steps, as a percentage, with 7 points of room for randomness.
				float expected = Enumerable.Range(0, 8).Average(j => mean_probability(cat, j)) * 100f;
				Assert.InRange(number(row.Groups[4].Value), expected - 7f, expected + 7f);
			}
			run("tap SimReset");
			Assert.DoesNotMatch(@":\s+[1-9]", text("SimText"));
			run("tap SimClose", "tap OpenAverageSimMode", "tap AvgRun");
			var averages = Regex.Matches(text("AvgText"), @"(\d+) :\W*(\S+)").Cast<Match>().ToArray();
			// The average rows are labelled 0, 10, … 70, one for each elapsed step j, as j × 10.
			Assert.Equal(Enumerable.Range(0, 8).Select(j => (j * 10).ToString()), averages.Select(a => a.Groups[1].Value));
			for(int j = 0; j < 8; j++)
			{
				// The expected number of cats at a step is the sum of every cat's mean chance at
				// that step, within 0.25.
				float expected = cats.Sum(c => mean_probability(c, j));
				Assert.InRange(number(averages[j].Groups[2].Value), expected - 0.25f, expected + 0.25f);
			}
			run("tap AvgReset");
			Assert.All(Regex.Matches(text("AvgText"), @":\W*(\S+)").Cast<Match>(), m => Assert.Equal(0f, number(m.Groups[1].Value)));
			run("tap AvgClose");
			Assert.False(on("AverageSimModeUI"));
			// Each mode hides the ad while it is open and shows it again on close.
			Assert.Equal(new[] { AD_HIDDEN, AD_SHOWN, AD_HIDDEN, AD_SHOWN }, ads_since(mark));
		}

		[Fact]
		public void debug_toggle_hides_and_shows_the_buttons_with_the_ads()
		{
			to_title();
			int mark = Debug.lines.Count;
			// The toggle hides the debug buttons but stays visible itself so it can bring them
			// back, and the ad follows it.
			run("tap _ToggleDebug");
			Assert.False(on("CatViewer") || on("OpenDebug") || on("OpenAverageSimMode"));
			Assert.True(on("_ToggleDebug"));
			Assert.Equal(new[] { AD_HIDDEN }, ads_since(mark));
			run("tap _ToggleDebug");
			Assert.True(on("CatViewer") && on("OpenDebug") && on("OpenAverageSimMode"));
			Assert.Equal(new[] { AD_HIDDEN, AD_SHOWN }, ads_since(mark));
		}

		[Fact]
		public void cat_viewer_shows_every_pose_of_a_folder_sit_first_and_returns_to_title()
		{
			to_title();
			run("tap CatViewer", "wait 0.5");
			Assert.Equal("CatViewer", scene);
			string folder = text("CatLabel");
			var seen = new List<string> { text("PoseLabel") };
			Assert.Equal("sit", seen[0]);
			// Taps PoseNext until the reply is anything other than "tapped PoseNext", which is
			// taken as the end of the poses. Both sprites under CatViewerMain must show the pose
			// just selected.
			while(run("tap PoseNext") == "tapped PoseNext")
			{
				seen.Add(text("PoseLabel"));
				Assert.Equal(new[] { seen.Last(), seen.Last() }, sprites_under("CatViewerMain"));
			}
			// The poses seen, "sit" first, must be exactly the folder's poses, compared in sorted
			// order.
			Assert.Equal(poses(folder), seen.OrderBy(s => s).ToArray());
			run("tap CatViewerClose", "wait 1");
			Assert.Equal("Entry", scene);
			Assert.True(on("Start"));
		}

		[Fact]
		public void cat_viewer_wraps_through_every_folder_both_ways()
		{
			// The viewer opens at the first key in sorted order, and CatPrev from there wraps to
			// the last key with the pose reset to "sit". Tapping CatNext once for each key then
			// walks from the last key round to keys[0] and on through every key in order.
			var keys = CatPauseInfoList.instance.get_keys();
			Array.Sort(keys);
			to_title();
			run("tap CatViewer", "wait 0.5");
			Assert.Equal(keys[0], text("CatLabel"));
			run("tap PoseNext", "tap CatPrev");
			Assert.Equal(keys[keys.Length - 1], text("CatLabel"));
			Assert.Equal("sit", text("PoseLabel"));
			var walked = new List<string>();
			foreach(var key in keys)
			{
				run("tap CatNext");
				walked.Add(text("CatLabel"));
			}
			Assert.Equal(keys, walked);
		}

		[Fact]
		public void anim_check_puts_each_folders_poses_on_the_holders_and_returns()
		{
			to_title();
			run("tap AnimCheck", "wait 0.5");
			var folders = new List<string>();
			// A do-while loop so the first folder is checked before any tap. It stops when
			// AnimNext no longer answers "tapped AnimNext".
			do
			{
				folders.Add(text("AnimCheckLabel"));
				// Only the first six poses of each folder are placed on the holders.
				Assert.Equal(CatPauseInfoList.instance.get_pause_info(folders.Last()).pauses.Take(6).OrderBy(s => s), sprites_under("AnimCheckMain"));
			}
			while(run("tap AnimNext") == "tapped AnimNext");
			Assert.Equal(new[] { "G0001", "check_0001", "check_0002", "check_0003", "check_0004", "check_0005" }, folders);
			run("tap AnimCheckBack", "wait 1");
			Assert.Equal("Entry", scene);
			Assert.True(on("Start"));
		}

		[Fact]
		public void ad_banner_is_registered_at_start_and_follows_the_screens()
		{
			run("wait 1.1");
			// The banner is registered during the splash, before the title.
			Assert.Contains("Ad YOUR_AMOAD_SID: registered", Debug.lines);
			to_title();
			int mark = Debug.lines.Count;
			run("tap Settings", "wait 1", "tap SettingsClose", "wait 1", "tap Start");
			// Settings hides the ad and closing it shows the ad again; Start hides it.
			Assert.Equal(new[] { AD_HIDDEN, AD_SHOWN, AD_HIDDEN }, ads_since(mark));
		}

		[Fact]
		public void ads_are_shown_again_after_a_rotation_only_while_shown()
		{
			to_title();
			int mark = Debug.lines.Count;
			// A rotation while the ad is shown logs "hidden" and then "shown". While Settings
			// keeps it hidden, a rotation logs no ad line.
			run("screen 1920 1080", "wait 0.1");
			Assert.Equal(new[] { AD_HIDDEN, AD_SHOWN }, ads_since(mark));
			run("tap Settings", "wait 1");
			mark = Debug.lines.Count;
			run("screen 1080 1920", "wait 0.1");
			Assert.Empty(ads_since(mark));
		}
	}
}

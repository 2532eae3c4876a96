/*
 * Plays the Game scene as a player would: the visit from the title through the tutorial to the
 * kotatu opening, then the room, the main menu and the book, settings and history forms.
 * wait_until advances the game 0.1 s at a time, and visit chains to_title, start_first_visit and
 * open_kotatu, so most tests start from a room with cats shown. The spawn tests fix Random with
 * InitState and force the hour, weekday, elapsed step or cat count through the debug panel or
 * DebugUI.set_int_value. Some tests then call spawn_cats_list directly many times and compare the
 * keys it returns with get_spawn_probability. Saved data is checked by restarting on the same
 * folder with Commands.start.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using galdelio.data;
using galdelio.game;
using galdelio.ui;
using player;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using valretra;
using Xunit;

namespace tests
{
	/// The game as a player plays it: the visit, the room, the menu and its forms.
	public class GameTests : PlayerTest
	{
		//--------------------------------------------------
		// the way there
		//--------------------------------------------------
		/// Runs the game a tenth of a second at a time until done holds (the visit's waits depend on the real clock).
		static void wait_until(Func<bool> done, float limit = 8f)
		{
			// done is checked before each step, so the helper returns at once if it already holds.
			// With the default limit of 8 it runs at most 80 steps, and a failure prints
			// Commands.show().
			for(float t = 0f; !done(); t += 0.1f)
			{
				Assert.True(t < limit, "still waiting after " + limit + " s:\n" + Commands.show());
				run("wait 0.1");
			}
		}

		static void tap_times(string name, int times)
		{
			// Each tap must get a reply starting with "tapped", so a tap that finds nothing fails
			// right there.
			for(int i = 0; i < times; i++) Assert.StartsWith("tapped", run("tap " + name));
		}

		/// From the title: "Start", the three tutorial pages of a fresh save, then the Game scene.
		static void start_first_visit()
		{
			// On a fresh save, three pager taps give page 2, page 3, and then a start from the
			// last page.
			run("tap Start", "wait 1.5", "tap TutorialPager", "wait 0.5", "tap TutorialPager", "wait 0.5", "tap TutorialPager");
			wait_until(() => scene == "Game");
			run("wait 0.1");
		}

		/// Taps the kotatu once it listens, then waits until the cats are shown and input is back.
		static void open_kotatu()
		{
			int mark = Debug.lines.Count;
			// The tap is repeated at each step until se_kotatu has been logged since the mark,
			// because the kotatu ignores taps until it is ready.
			wait_until(() => { run("tap Kotatu"); return log_since(mark).Any(l => l.Contains("one shot se_kotatu")); });
			wait_until(() => input_on && GameObject.Find("Menu") != null);
		}

		static void visit()
		{
			to_title();
			start_first_visit();
			open_kotatu();
		}

		/// Opens the menu and taps one of its buttons; waits until that form is in place.
		static void open_from_menu(string button, string form)
		{
			Assert.StartsWith("tapped", run("tap Menu", "wait 0.3", "tap " + button));
			// The form counts as open only when it exists, the menu has gone and input is back on.
			wait_until(() => input_on && GameObject.Find(form) != null && GameObject.Find("MainMenu(Clone)") == null);
		}

		static void set_debug(string spin, int value)
		{
			// value + 1 taps, because the debug counters start one below zero; for example, 11
			// taps set the count to 10.
			tap_times(spin + "+", value + 1);
		}

		static RoomCatHolder[] shown_cats()
		{
			return GameObject.Find("CatSpawner").GetComponentsInChildren<RoomCatHolder>()
				.Where(h => h.has_cat() && h.spriteRenderer.enabled).ToArray();
		}

		static int star(string key) { return BookDefList.instance.get_item(key).star; }

		/// The active object of that name that is on screen (pagers keep their other pages beside it).
		static GameObject seen(string name)
		{
			return Engine.active_objects().FirstOrDefault(go => go.name == name && TouchInput.on_screen(go));
		}

		static string seen_text(string name) { return seen(name).GetComponent<Text>().text; }

		static string sprite_of(string holder) { return GameObject.Find(holder).GetComponentInChildren<SpriteRenderer>().sprite.name; }

		//--------------------------------------------------
		// a visit
		//--------------------------------------------------
		[Fact]
		public void first_visit_shows_up_to_three_common_cats_and_saves_them()
		{
			visit();
			var keys = shown_cats().Select(h => h.get_cat_key()).ToArray();
			// A first visit shows between one and three cats, each with one star or less.
			Assert.InRange(keys.Length, 1, 3);
			Assert.All(keys, k => Assert.True(star(k) <= 1, k + " has " + star(k) + " stars"));
			Assert.Contains(Debug.lines, l => l.Contains("play bgm_room"));

			// Restarts on the same folder to read what was saved: the first play flag, one
			// encounter for each cat shown and none for the others, and a last visit time less
			// than five minutes ago.
			Commands.start(m_folder);
			var data = GameDataManager.instance;
			Assert.True(data.playData.firstPlayDone);
			Assert.All(keys, k => Assert.Equal(1, data.get_encount_times(k)));
			Assert.Equal(keys.Length, CatDefList.instance.get_keys().Count(k => data.get_encount_times(k) > 0));
			var last = FkUtil.serial_to_date_time(data.playData.lastSpawnDate).ToLocalTime();
			Assert.InRange((DateTime.Now - last).TotalMinutes, 0, 5);
		}

		[Fact]
		public void later_visit_shows_only_cats_allowed_at_forced_hour_weekday_and_elapsed_step()
		{
			// The forced hour, weekday (1, Monday) and elapsed step used for the second visit.
			const int HOUR = 5, MONDAY = 1, ELAPSED = 7;
			visit();
			// Leaving and returning brings the game back to Entry, where the debug panel can force
			// the values before the next Start.
			run("leave", "wait 0.5", "return");
			wait_until(() => scene == "Entry" && input_on);
			run("tap OpenDebug");
			set_debug("Hour", HOUR);
			set_debug("DayOfWeek", MONDAY);
			set_debug("Elapsed", ELAPSED);
			run("tap DebugClose");
			// Seeded right before Start so that this visit's roll is the same on every run.
			UnityEngine.Random.InitState(3);
			run("tap Start");
			wait_until(() => scene == "Game");
			open_kotatu();

			var cats = shown_cats().Select(h => CatDefList.instance.get_cat(h.get_cat_key())).ToArray();
			Assert.NotEmpty(cats);
			// Every shown cat must have a chance above zero at the forced hour, weekday and step.
			Assert.All(cats, c => Assert.True(c.get_spawn_probability(HOUR, MONDAY, ELAPSED) > 0, c.key + " is not allowed"));
			// Right after the first visit the real step is 0: a cat that step 0 keeps away came by the forced step.
			Assert.Contains(cats, c => c.get_spawn_probability(HOUR, MONDAY, 0) == 0);
		}

		/// A visit with the debug cat count at its top, from the title, the debug panel's extra taps first.
		static void start_visit_of_ten(params string[] debugTaps)
		{
			to_title();
			run("tap OpenDebug");
			run(debugTaps);
			// set_debug taps Spawn+ 11 times, which sets the count to 10.
			set_debug("Spawn", 10);
			run("tap DebugClose");
			// This seed brings the 5-star cat among the six (checked once all are shown).
			UnityEngine.Random.InitState(1);
			start_first_visit();
		}

		[Fact]
		public void unmet_five_star_cat_dresses_fusuma_in_gold()
		{
			start_visit_of_ten();
			// Before the kotatu opens, an unmet 5-star cat among the coming cats switches both
			// fusuma to their "_hi" sprites and adds the two gold effects.
			Assert.Equal("fusuma_l_hi", sprite_of("fusumaLeft"));
			Assert.Equal("fusuma_r_hi", sprite_of("fusumaRight"));
			Assert.NotNull(GameObject.Find("FusumaFxGold0"));
			Assert.NotNull(GameObject.Find("FusumaFxGold1"));

			open_kotatu();
			var keys = shown_cats().Select(h => h.get_cat_key()).ToArray();
			// Six cats are shown with the count set to 10, the same upper bound that
			// later_roll_brings_every_allowed_cat checks for each roll.
			Assert.Equal(6, keys.Length);
			Assert.Contains(keys, k => star(k) >= 5);
		}

		[Fact]
		public void five_star_cat_met_before_leaves_fusuma_plain()
		{
			// BookFullOpen marks every cat as met, so the same seed brings the 5-star cat but
			// leaves the fusuma plain.
			start_visit_of_ten("tap BookFullOpen");
			Assert.Equal("fusuma_l", sprite_of("fusumaLeft"));
			Assert.Equal("fusuma_r", sprite_of("fusumaRight"));
			Assert.Null(GameObject.Find("FusumaFxGold0"));

			open_kotatu();
			Assert.Contains(shown_cats(), h => star(h.get_cat_key()) >= 5);
		}

		[Fact]
		public void first_visit_list_is_three_cats_of_one_star_or_less()
		{
			to_title();
			start_first_visit();
			var spawner = UnityEngine.Object.FindObjectOfType<RoomCatSpawner>();
			// Clearing firstPlayDone before each of the 50 rolls makes each one a first-visit
			// roll: three distinct cats, each with one star or less.
			for(int i = 0; i < 50; i++)
			{
				GameDataManager.instance.playData.firstPlayDone = false;
				var keys = spawner.spawn_cats_list().Select(c => c.key).ToArray();
				Assert.Equal(3, keys.Length);
				Assert.Equal(3, keys.Distinct().Count());
				Assert.All(keys, k => Assert.True(star(k) <= 1, k + " has " + star(k) + " stars"));
			}
		}

		/// Two settings that differ in hour (for cat04), weekday (cat06) and from the real step 0 (cat05, cat07),
		/// so that a clock value read instead of a forced one changes what comes, whatever the clock says.
		[Theory]
		[InlineData(5, 6, 3)]
		[InlineData(12, 1, 7)]
		public void later_roll_brings_every_allowed_cat_and_no_other(int hour, int dow, int elapsed)
		{
			to_title();
			start_first_visit();
			// The forced values are set directly through DebugUI instead of by taps. Together with
			// the seed, they make the 300 rolls repeatable.
			DebugUI.set_int_value("hour", hour);
			DebugUI.set_int_value("dow", dow);
			DebugUI.set_int_value("elapsed", elapsed);
			UnityEngine.Random.InitState(7);
			var spawner = UnityEngine.Object.FindObjectOfType<RoomCatSpawner>();
			var seen_keys = new HashSet<string>();
			for(int i = 0; i < 300; i++)
			{
				var cats = spawner.spawn_cats_list();
				// A single roll can bring no cats at all, or up to six.
				Assert.InRange(cats.Count, 0, 6);
				seen_keys.UnionWith(cats.Select(c => c.key));
			}
			var allowed = CatDefList.instance.get_cats().Where(c => c.get_spawn_probability(hour, dow, elapsed) > 0).Select(c => c.key);
			// Over 300 rolls, every allowed cat must turn up at least once and no other cat may
			// appear.
			Assert.Equal(allowed.OrderBy(k => k), seen_keys.OrderBy(k => k));
		}

		//--------------------------------------------------
		// a cat's detail from the room
		//--------------------------------------------------
		[Fact]
		public void tapping_a_cat_opens_its_detail_and_closing_resumes_the_room()
		{
			visit();
			var cat = shown_cats()[0];
			Assert.Equal("tapped " + cat.name, run("tap " + cat.name));
			wait_until(() => input_on && GameObject.Find("DetailUI(Clone)") != null);
			Assert.Equal(BookDefList.instance.get_item(cat.get_cat_key()).displayName, seen_text("DetailName"));
			var room = UnityEngine.Object.FindObjectOfType<GameSceneMain>();
			// Reads the private m_suspended field by reflection to check that the room is paused
			// while the detail is open. If the field is renamed, GetField gives null and GetValue
			// throws.
			var suspended = typeof(GameSceneMain).GetField("m_suspended", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			Assert.True((bool)suspended.GetValue(room));

			run("tap DetailClose");
			wait_until(() => input_on && GameObject.Find("DetailUI(Clone)") == null);
			Assert.False((bool)suspended.GetValue(room));
			// After the detail closes, the same cat takes a tap again.
			Assert.Equal("tapped " + cat.name, run("tap " + cat.name));
		}

		//--------------------------------------------------
		// the main menu
		//--------------------------------------------------
		[Fact]
		public void menu_turns_off_the_current_form_button_and_closes()
		{
			visit();
			run("tap Menu", "wait 0.3");
			// In the menu, the button for the form that is open cannot be tapped, and the others
			// can.
			Assert.False(find<Button>("ButtonRoom").interactable);
			Assert.True(find<Button>("ButtonBook").interactable);
			run("tap MenuClose");
			wait_until(() => input_on && GameObject.Find("MainMenu(Clone)") == null);

			open_from_menu("ButtonBook", "BookUI(Clone)");
			run("tap BookMenu", "wait 0.3");
			Assert.False(find<Button>("ButtonBook").interactable);
			Assert.True(find<Button>("ButtonRoom").interactable);
			// ButtonRoom closes the book and returns to the room, and ButtonTutorial opens the
			// tutorial from the menu.
			run("tap ButtonRoom");
			wait_until(() => input_on && GameObject.Find("MainMenu(Clone)") == null);
			Assert.Null(GameObject.Find("BookUI(Clone)"));
			Assert.StartsWith("tapped", run("tap Menu", "wait 0.3", "tap ButtonTutorial"));
			wait_until(() => input_on && GameObject.Find("TutorialUI(Clone)") != null);
		}

		//--------------------------------------------------
		// the book
		//--------------------------------------------------
		[Fact]
		public void book_pages_and_opens_met_cats_at_the_tapped_one()
		{
			visit();
			open_from_menu("ButtonBook", "BookUI(Clone)");
			// The page numbers are NumberSprites: page 1 of 2 when the book opens.
			var current = find<lanralin.NumberSprite>("BookCurrentPage");
			Assert.Equal(1, current.number);
			Assert.Equal(2, find<lanralin.NumberSprite>("BookTotalPages").number);
			var met = new List<int>();
			// On the first page, a met cat shows its name and its own sprite key, and an unmet one
			// shows "? ? ?" and its silhouette sprite.
			for(int i = 0; i < BookPage.ITEMS_PER_PAGE; i++)
			{
				var def = BookDefList.instance.get_item(i);
				bool known = GameDataManager.instance.get_encount_times(def.key) > 0;
				var item = seen("Item" + i);
				Assert.Equal(known ? def.displayName : "? ? ?", item.GetComponentInChildren<Text>().text);
				Assert.Equal(known ? def.key : def.key + "_silhouette", item.GetComponentInChildren<BookItemRenderer>().sprite.name);
				if(known) met.Add(i);
			}

			int mark = Debug.lines.Count;
			run("tap BookNext", "wait 0.5");
			Assert.Equal(2, current.number);
			Assert.Contains(log_since(mark), l => l.Contains("one shot se_page"));
			run("tap BookPrev", "wait 0.5");
			Assert.Equal(1, current.number);
			run("swipe BookPager -600", "wait 0.5");
			Assert.Equal(2, current.number);
			run("swipe BookPager 600", "wait 0.5");
			Assert.Equal(1, current.number);

			// This needs at least three met cats among the first page's items. The swipe in the
			// detail must land on met[2], the next met cat, passing over any unmet entries in
			// between.
			run("tap Item" + met[1]);
			wait_until(() => input_on && GameObject.Find("DetailUI(Clone)") != null);
			Assert.Equal(BookDefList.instance.get_item(met[1]).displayName, seen_text("DetailName"));
			run("swipe DetailPager -600", "wait 0.5");
			Assert.Equal(BookDefList.instance.get_item(met[2]).displayName, seen_text("DetailName"));
		}

		//--------------------------------------------------
		// settings
		//--------------------------------------------------
		[Fact]
		public void settings_from_menu_reach_the_sound_at_once_and_are_saved_on_close()
		{
			visit();
			open_from_menu("ButtonSettings", "SettingsUI(Clone)");
			// In the Game scene the settings use the menu button and have no SettingsClose.
			Assert.Null(GameObject.Find("SettingsClose"));
			run("set bgmSlider 0.5");
			Assert.Equal(0.5f, find<AudioSource>("Bgm").volume, 3);
			run("set seMute on");
			Assert.True(find<AudioSource>("Se").mute);

			// Leaving through the menu saves the settings. After the restart they are read from
			// preferences rather than from the AudioSources.
			run("tap SettingsMenu", "wait 0.3", "tap ButtonRoom");
			wait_until(() => input_on && GameObject.Find("SettingsUI(Clone)") == null);
			Commands.start(m_folder);
			Assert.Equal(0.5f, GameDataManager.instance.preferences.get_audio_volume("bgm").volume, 3);
			Assert.True(GameDataManager.instance.preferences.get_audio_volume("se").mute);
		}

		//--------------------------------------------------
		// history
		//--------------------------------------------------
		[Fact]
		public void history_from_menu_shows_the_history_text()
		{
			visit();
			open_from_menu("ButtonHistory", "HistoryUI(Clone)");
			// The text is read straight from the file under Resources.root, so the form must show
			// it unchanged.
			string text = File.ReadAllText(Path.Combine(Resources.root, "Text", "history.txt"));
			Assert.Equal(text, find<Text>("HistoryText").text);
			Assert.NotNull(GameObject.Find("HistoryMenu"));
		}

		//--------------------------------------------------
		// leaving during the visit
		//--------------------------------------------------
		[Fact]
		public void leaving_during_the_visit_returns_to_entry()
		{
			to_title();
			start_first_visit();
			// Leaving right after the scene opens, before the kotatu, returns to Entry.
			run("leave", "wait 0.5", "return");
			Assert.Equal("Entry", scene);
			wait_until(() => input_on && GameObject.Find("Start") != null);
			// The visit time is saved at once, the encounters only once the cats are shown.
			Assert.NotEqual(0L, GameDataManager.instance.playData.lastSpawnDate);
			Assert.All(CatDefList.instance.get_keys(), k => Assert.Equal(0, GameDataManager.instance.get_encount_times(k)));
		}

		//--------------------------------------------------
		// a pressed menu button is drawn over its neighbours
		//--------------------------------------------------
		[Fact]
		public void pressed_menu_button_becomes_last_sibling()
		{
			visit();
			run("tap Menu", "wait 0.3");
			var menu = GameObject.Find("MainMenu(Clone)").transform;
			var book = GameObject.Find("ButtonBook").transform;
			// Before the tap, ButtonBook is not the last child of the menu; after the tap it is,
			// so it is drawn above its neighbours, and its Animator has a state set.
			Assert.NotSame(book, menu.GetChild(menu.childCount - 1));
			run("tap ButtonBook");
			Assert.Same(book, menu.GetChild(menu.childCount - 1));
			Assert.NotNull(book.GetComponent<Animator>().state_name);
		}
	}
}

/*
 * Registers each scene under the name that SceneManager.LoadScene takes, with a method that builds
 * its objects in code, and registers the SoundManager template with Resources. Entry, CatViewer,
 * AnimCheck and Game begin with common(); Splash does not. settings_ui, tutorial_ui and
 * whats_new_ui are public because Game's menu builds them too, and each call makes a new inactive
 * template. The debug and sim-mode panels, by contrast, are ui() objects under the scene's canvas
 * that are set inactive.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using galdelio.anim_check;
using galdelio.cat_viewer;
using galdelio.common;
using galdelio.entry;
using galdelio.game;
using galdelio.sound;
using galdelio.splash;
using galdelio.ui;
using static player.Inspector;

namespace player
{
	/// <summary>
	/// The game's scenes and prefabs, built as shared/scenes.md lists them.
	/// </summary>
	public static partial class Scenes
	{
		/// Hands the scenes to the scene manager and the component prefabs to Resources.
		public static void register()
		{
			// "Splash" here is the name Commands.start loads right after this runs.
			SceneManager.add_scene("Splash", splash);
			SceneManager.add_scene("Entry", entry);
			SceneManager.add_scene("CatViewer", cat_viewer);
			SceneManager.add_scene("AnimCheck", anim_check);
			SceneManager.add_scene("Game", game);
			// The SoundManager template is built once, at registration, and is not rebuilt with
			// each scene.
			Resources.add_prefab("Prefabs/Singleton/SoundManager", sound_manager());
		}

		static void splash()
		{
			// Splash has no canvas, camera or EventSystem. Its Logo is a parentless RectTransform
			// object.
			var logo = ui("Logo", null);
			add<SplashSceneMain>(obj("SplashSceneMain"), "m_logo", logo.transform);
		}

		static void entry()
		{
			var canvas = common();
			var sceneMain = add<EntrySceneMain>(obj("EntrySceneMain"), "m_bgm", clip("bgm_title"));
			// The title needs sceneMain at creation, and sceneMain gets the title afterwards
			// through set, because neither exists before the other.
			var title = form<TitleUI>("TitleUI", canvas, "m_sceneMain", sceneMain,
				"m_settingsUI", settings_ui(), "m_tutorialUI", tutorial_ui(), "m_whatsNewUI", whats_new_ui());
			set(sceneMain, "m_titleUI", title);
			button("Start", title.transform, title, "on_start_click");
			button("Settings", title.transform, title, "on_settings_click");
			// DebugButtons is the root handed to the title as m_debugButtonsRoot. The _ToggleDebug
			// button lives inside that root.
			var debugButtons = ui("DebugButtons", title.transform);
			set(title, "m_debugButtonsRoot", debugButtons);
			var d = debugButtons.transform;
			button("_ToggleDebug", d, title, "toggle_debug_buttons");
			button("CatViewer", d, title, "start_cat_viewer");
			button("AnimCheck", d, title, "start_anim_check");
			button("WhatsNew", d, title, "show_whats_new");
			// OpenDebug has no onClick listener. Its panel is reached through the OpenDebugButton
			// component.
			add<OpenDebugButton>(button("OpenDebug", d).gameObject, "m_debugUI", debug_ui(canvas));
			// The "Sim" and "Avg" prefixes keep the two panels' object names apart, such as SimRun
			// and AvgRun. This matters because with_target finds objects by name.
			add<OpenSimModeButton>(button("OpenSimMode", d).gameObject, "m_simModeUI", sim_mode_ui<SimModeUI>(canvas, "SimModeUI", "Sim"));
			add<OpenSimModeButton>(button("OpenAverageSimMode", d).gameObject, "m_simModeUI", sim_mode_ui<AverageSimModeUI>(canvas, "AverageSimModeUI", "Avg"));
		}

		static GameObject debug_ui(Transform canvas)
		{
			var panel = ui("DebugUI", canvas, FORM_SIZE);
			panel.SetActive(false);
			var debug = add<DebugUI>(panel, "m_lastSpawnText", text("LastSpawn", panel.transform));
			// Each hour runs up to 23. Day of week runs up to 6 and has a seven-entry label table,
			// one label for each value 0..6. The other two spin buttons have empty tables.
			spin_button(panel.transform, "Hour", "時刻 ", "hour", 23, new string[0]);
			spin_button(panel.transform, "DayOfWeek", "曜日 ", "dow", 6, new[] { "日", "月", "火", "水", "木", "金", "土" });
			spin_button(panel.transform, "Elapsed", "経過 ", "elapsed", 7, new string[0]);
			spin_button(panel.transform, "Spawn", "出現数 ", "spawn", 10, new string[0]);
			button("ResetSave", panel.transform, debug, "reset_save_data");
			button("BookFullOpen", panel.transform, debug, "book_full_open");
			button("ClearWhatsNew", panel.transform, debug, "clear_whats_new_flag");
			button("DebugClose", panel.transform, debug, "on_close_click");
			return panel;
		}

		static void spin_button(Transform parent, string name, string label, string key, int max, string[] labels)
		{
			// The label Text object is named name, and its buttons are name plus "-" and "+", such
			// as "Hour-" and "Hour+". Neither button has a listener; both go to DebugSpinButton as
			// fields.
			var label_text = text(name, parent);
			add<DebugSpinButton>(label_text.gameObject, "m_label", label, "m_key", key, "m_maxValue", max,
				"m_valueLabelTable", labels, "m_decButton", button(name + "-", parent), "m_incButton", button(name + "+", parent));
		}

		static GameObject sim_mode_ui<T>(Transform canvas, string name, string prefix) where T : Component
		{
			var panel = ui(name, canvas, FORM_SIZE);
			panel.SetActive(false);
			// Both panel types take m_text. A T without that field would make add throw
			// ArgumentException.
			var sim = add<T>(panel, "m_text", text(prefix + "Text", panel.transform));
			button(prefix + "Run", panel.transform, sim, "run");
			button(prefix + "Reset", panel.transform, sim, "reset");
			button(prefix + "Close", panel.transform, sim, "on_close_click");
			return panel;
		}

		static GameObject sound_manager()
		{
			// Made with new GameObject, not prefab(), so the root has no RectTransform and no
			// size. It is inactive from the start.
			var root = new GameObject("SoundManager");
			root.SetActive(false);
			var bgm = obj("Bgm", root.transform);
			var bgmPlayer = add<SoundPlayer>(bgm, "m_audioSource", add<AudioSource>(bgm));
			// Bgm plays through a SoundPlayer wrapping its AudioSource, while the Se AudioSource
			// goes to the manager directly.
			add<SoundManager>(root, "m_bgmPlayer", bgmPlayer, "m_sePlayer", add<AudioSource>(obj("Se", root.transform)));
			return root;
		}

		public static GameObject settings_ui()
		{
			var root = prefab("SettingsUI");
			var form = add<SettingsUI>(root);
			// Close has no listener and menu calls open_menu. Both start inactive and reach the
			// form as fields.
			var close = button("SettingsClose", root.transform);
			close.gameObject.SetActive(false);
			var menu = button("SettingsMenu", root.transform, form, "open_menu");
			menu.gameObject.SetActive(false);
			set(form, "m_closeButton", close);
			set(form, "m_menuButton", menu);
			// Makes three groups named master, bgm and se. Each has a slider such as "bgmSlider"
			// and a mute toggle such as "bgmMute" that the set command can target. The group name
			// is VolumeSettings' m_key.
			foreach(var key in new[] { "master", "bgm", "se" }) {
				var group = ui(key, root.transform);
				var slider = add<Slider>(ui(key + "Slider", group.transform));
				add<SliderSE>(slider.gameObject, "m_audioClip", clip("se_volume"));
				var mute = add<Toggle>(ui(key + "Mute", group.transform));
				add<VolumeSettings>(group, "m_key", key, "m_volumeSlider", slider, "m_checkButton", mute);
			}
			return root;
		}

		public static GameObject tutorial_ui()
		{
			var root = prefab("TutorialUI");
			var form = add<TutorialUI>(root, "m_pagingSE", clip("se_page"));
			var pagerObject = ui("TutorialPager", root.transform, FORM_SIZE);
			// One page template with a full-size image child. The pager gets the three tutorial
			// sprites as m_images.
			var page = form<TutorialPage>("TutorialPage", pagerObject.transform);
			add<Image>(ui("TutorialImage", page.transform, FORM_SIZE));
			var pager = add<TutorialPager>(pagerObject, "m_tutorialUI", form, "m_pageTemplate", page,
				"m_images", new[] { sprite("tutorial_1"), sprite("tutorial_2"), sprite("tutorial_3") });
			// Close returns to the menu and start calls on_start_click. Both start inactive, while
			// prev and next call the pager directly.
			var close = button("TutorialClose", root.transform, form, "open_menu");
			var start = button("TutorialStart", root.transform, form, "on_start_click");
			close.gameObject.SetActive(false);
			start.gameObject.SetActive(false);
			set(form, "m_pager", pager);
			set(form, "m_closeButton", close);
			set(form, "m_startButton", start);
			set(form, "m_prevButton", button("TutorialPrev", root.transform, pager, "page_to_prev"));
			set(form, "m_nextButton", button("TutorialNext", root.transform, pager, "page_to_next"));
			return root;
		}

		public static GameObject whats_new_ui()
		{
			var root = prefab("WhatsNewUI");
			var form = add<WhatsNewUI>(root, "m_canvasGroup", add<CanvasGroup>(root),
				"m_text", text("WhatsNewText", root.transform));
			button("WhatsNewClose", root.transform, form, "on_click_close");
			return root;
		}

		static void cat_viewer()
		{
			var canvas = common();
			var main = obj("CatViewerMain");
			// Two SpriteHolder locators under CatViewerMain.
			var locators = new[] {
				add<SpriteHolder>(obj("CatLocator0", main.transform)),
				add<SpriteHolder>(obj("CatLocator1", main.transform)),
			};
			// None of these buttons has a listener; all go to CatViewerMain as fields. The objects
			// are named Pose while the fields say pause.
			add<CatViewerMain>(main, "m_catLocators", locators,
				"m_catPrev", button("CatPrev", canvas), "m_catNext", button("CatNext", canvas),
				"m_pausePrev", button("PosePrev", canvas), "m_pauseNext", button("PoseNext", canvas),
				"m_catLabel", text("CatLabel", canvas), "m_pauseLabel", text("PoseLabel", canvas),
				"m_closeButton", button("CatViewerClose", canvas));
		}

		static void anim_check()
		{
			var canvas = common();
			var main = obj("AnimCheckMain");
			// Six holders with a RoomCatHolder but, unlike Game's, no Collider2D and no m_clickSE.
			for(int i = 0; i < 6; i++) {
				add<RoomCatHolder>(obj("Holder" + i, main.transform));
			}
			var check = add<AnimCheckMain>(main, "m_catLabel", text("AnimCheckLabel", canvas),
				"m_catPrev", button("AnimPrev", canvas), "m_catNext", button("AnimNext", canvas));
			// AnimCheckBack is the only button here with a listener.
			button("AnimCheckBack", canvas, check, "return_to_title");
		}
	}
}

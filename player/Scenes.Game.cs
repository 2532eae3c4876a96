/*
 * Builds the Game scene in code. common() gives the root canvas, and then come the room, the
 * kotatsu, the smoke and cat emitters, the room cat spawner, the main UI and GameSceneMain. Each
 * component's serialized fields are filled from Inspector.add's name and value pairs, or set later
 * with set. The menu, book and history forms are inactive prefab() templates with no parent,
 * handed to scripts as fields. DetailUI is built once and shared by the cat spawner and the book
 * form.
 */
using UnityEngine;
using UnityEngine.UI;
using galdelio.common;
using galdelio.game;
using galdelio.ui;
using static player.Inspector;

namespace player
{
	public static partial class Scenes
	{
		static void game()
		{
			var canvas = common();
			var detailUI = detail_ui();

			var roomObject = obj("Room");
			var holders = new System.Collections.Generic.List<object>();
			// Field names and SpriteHolders alternate in holders, as add expects. Substring(2)
			// drops "m_", so "m_ceil" gets a child object named "ceil" under Room.
			foreach(var part in new[] { "m_ceil", "m_wall", "m_floor", "m_corridor", "m_fusumaLeft", "m_fusumaRight", "m_rug", "m_tower", "m_towerForeground", "m_window" }) {
				holders.Add(part);
				holders.Add(add<SpriteHolder>(obj(part.Substring(2), roomObject.transform)));
			}
			// The two gold effect objects start inactive and go into m_fusumaFxGold as one array.
			var gold = new GameObject[2];
			for(int i = 0; i < 2; i++) {
				gold[i] = obj("FusumaFxGold" + i, roomObject.transform);
				gold[i].SetActive(false);
				add<Animator>(gold[i]);
				add<valretra.FkAnimOffset>(gold[i]);
			}
			holders.AddRange(new object[] { "m_fusumaFxGold", gold, "m_fusumaShakeSE", clip("se_fusuma_shake"), "m_fusumaSE", clip("se_fusuma") });
			// add sets the pairs in order. A name Room lacks throws ArgumentException, and an
			// unpaired last item would be skipped.
			var room = add<Room>(roomObject, holders.ToArray());

			var kotatu = obj("Kotatu");
			add<Collider2D>(kotatu);
			// m_catHeap is a SpriteHolder on a child of Kotatu.
			add<Kotatu>(kotatu, "m_catHeap", add<SpriteHolder>(obj("CatHeap", kotatu.transform)), "m_openSE", clip("se_kotatu"));
			add<TapPrompt>(obj("TapPrompt"));

			var smoke = obj("SmokeEmitter");
			smoke.SetActive(false);
			// Three active groups of three inactive Smoke objects each, all under the inactive
			// emitter. m_groups receives the group objects, not the Smoke components.
			var groups = new GameObject[3];
			for(int g = 0; g < 3; g++) {
				groups[g] = obj("SmokeGroup" + g, smoke.transform);
				for(int i = 0; i < 3; i++) {
					var s = obj("Smoke" + i, groups[g].transform);
					s.SetActive(false);
					add<Smoke>(s);
				}
			}
			var smokeEmitter = add<SmokeEmitter>(smoke, "m_groups", groups);

			var cats = obj("CatEmitter");
			cats.SetActive(false);
			for(int i = 0; i < 4; i++) {
				// For i = 0..3 this gives angles 45, 135, 225 and 315, and emit delays 0, 0.05,
				// 0.1 and 0.15 s. m_flipX is true for i = 1 and 2, the 135 and 225 degree cats.
				float angle = 45 + 90 * i;
				add<RunningCat>(obj("RunningCat" + i, cats.transform), "m_emitDelay", 0.05f * i, "m_emitAngle", angle,
					"m_emitMag", 800f, "m_acceleAngle", angle, "m_acceleMag", 2000f, "m_flipX", i == 1 || i == 2);
			}
			var catEmitter = add<CatEmitter>(cats, "m_smokeSE", clip("se_smoke"), "m_catSE", clip("se_cats"));

			var roomUI = form<RoomUI>("RoomUI", canvas);
			var spawner = obj("CatSpawner");
			spawner.SetActive(false);
			// Six holders, each with a Collider2D and a RoomCatHolder, under the inactive spawner.
			for(int i = 0; i < 6; i++) {
				var holder = obj("Cat" + i, spawner.transform);
				add<Collider2D>(holder);
				add<RoomCatHolder>(holder, "m_clickSE", clip("se_cat"));
			}
			var catSpawner = add<RoomCatSpawner>(spawner, "m_roomUI", roomUI, "m_detailUI", detailUI);

			var mainUI = ui("MainUI", canvas, FORM_SIZE);
			mainUI.SetActive(false);
			// The manager gets the root Canvas component, a fresh menu template and roomUI as the
			// form shown at first. MainUI itself starts inactive.
			var manager = add<MainMenuManager>(mainUI, "m_rootCanvas", canvas.GetComponent<Canvas>(),
				"m_mainMenu", main_menu(detailUI), "m_currentUIForm", roomUI);
			button("Menu", mainUI.transform, manager, "on_menu_button_click");

			// Built last, because it references the room, emitters, spawner and MainUI made above.
			add<GameSceneMain>(obj("GameSceneMain"), "m_roomObjectRoot", room.transform, "m_smokeEmitter", smokeEmitter,
				"m_catEmitter", catEmitter, "m_catSpawner", catSpawner, "m_mainUI", mainUI, "m_bgm", clip("bgm_room"));
		}

		static GameObject main_menu(GameObject detailUI)
		{
			var root = prefab("MainMenu");
			var menu = add<MainMenu>(root, "m_canvasGroup", add<CanvasGroup>(root));
			// Only the room button names its form ("RoomUI"). The others carry a template, and
			// each template is built anew by this call.
			menu_button(root, "ButtonRoom", "m_formName", "RoomUI");
			menu_button(root, "ButtonBook", "m_formPrefab", book_ui(detailUI));
			menu_button(root, "ButtonSettings", "m_formPrefab", settings_ui());
			menu_button(root, "ButtonHistory", "m_formPrefab", history_ui());
			menu_button(root, "ButtonTutorial", "m_formPrefab", tutorial_ui());
			button("MenuClose", root.transform, menu, "on_close_click");
			return root;
		}

		static void menu_button(GameObject menu, string name, string field, object value)
		{
			var b = button(name, menu.transform);
			// Each menu button gets an Animator carrying a ButtonAnimStatePressed behaviour on the
			// "Pressed" state.
			add<Animator>(b.gameObject).add_state_behaviour("Pressed", new ButtonAnimStatePressed());
			add<MainMenuButton>(b.gameObject, field, value);
		}

		static GameObject detail_ui()
		{
			var root = prefab("DetailUI");
			var form = add<DetailUI>(root);
			var pager = ui("DetailPager", root.transform, FORM_SIZE);
			// The pager holds one full-size page, and its fields are filled by the set calls that
			// follow, since the children have to exist first.
			var page = form<DetailPage>("DetailPage", pager.transform);
			var p = page.transform;
			var stars = new Sprite[6];
			// Six star sprites, star_0 to star_5, go into m_starSprites.
			for(int i = 0; i < stars.Length; i++) stars[i] = sprite("star_" + i);
			set(page, "m_nameText", text("DetailName", p));
			set(page, "m_bleedText", text("DetailBreed", p));
			set(page, "m_favoriteText", text("DetailFavorite", p));
			set(page, "m_descText", new[] { text("DetailDesc0", p), text("DetailDesc1", p), text("DetailDesc2", p) });
			set(page, "m_imageRenderer", add<BookItemRenderer>(ui("DetailImage", p)));
			set(page, "m_star", add<Image>(ui("DetailStar", p)));
			set(page, "m_dateText", text("DetailDate", p));
			set(page, "m_countText", text("DetailCount", p));
			set(page, "m_newMark", add<Image>(ui("DetailNew", p)));
			set(page, "m_starSprites", stars);
			set(form, "m_pager", add<DetailPager>(pager, "m_pageView", page, "m_pagingSE", clip("se_page")));
			button("DetailClose", root.transform, form, "close_this_form");
			return root;
		}

		static GameObject book_ui(GameObject detailUI)
		{
			var root = prefab("BookUI");
			var form = add<BookUI>(root);
			var pager = ui("BookPager", root.transform, FORM_SIZE);
			var page = form<BookPage>("BookPage", pager.transform);
			// Each item is a Button object with its own children. sprite() makes a new Sprite on
			// each call, so no two items share one.
			for(int i = 0; i < BookPage.ITEMS_PER_PAGE; i++) {
				var item = add<Button>(ui("Item" + i, page.transform)).gameObject;
				var t = item.transform;
				add<BookItem>(item, "m_bg", add<Image>(ui("ItemBg", t)), "m_frame", add<Image>(ui("ItemFrame", t)),
					"m_imageRenderer", add<BookItemRenderer>(ui("ItemImage", t)), "m_nameText", text("ItemName", t),
					"m_newMark", add<Image>(ui("ItemNew", t)),
					"m_spriteBgKnown", sprite("book_bg_known"), "m_spriteFrameKnown", sprite("book_frame_known"),
					"m_spriteBgUnknown", sprite("book_bg_unknown"), "m_spriteFrameUnknown", sprite("book_frame_unknown"));
			}
			var digits = new Sprite("digits", new Texture2D(640, 64) { name = "digits" });
			set(form, "m_pager", add<BookPager>(pager, "m_bookUI", form, "m_pageView", page));
			set(form, "m_buttonPrev", button("BookPrev", root.transform));
			set(form, "m_buttonNext", button("BookNext", root.transform));
			var current = add<lanralin.NumberSprite>(ui("BookCurrentPage", root.transform));
			var total = add<lanralin.NumberSprite>(ui("BookTotalPages", root.transform));
			// Both page numbers draw from the same digits sprite.
			current.sprite = total.sprite = digits;
			set(form, "m_currentPageNumber", current);
			set(form, "m_totalPagesNumber", total);
			set(form, "m_detailUI", detailUI);
			set(form, "m_pagingSE", clip("se_page"));
			// Only BookMenu has a listener. BookPrev and BookNext go to the form as fields with no
			// onClick wiring.
			button("BookMenu", root.transform, form, "open_menu");
			return root;
		}

		static GameObject history_ui()
		{
			var root = prefab("HistoryUI");
			var form = add<HistoryUI>(root, "m_historyText", text("HistoryText", root.transform));
			var back = button("HistoryReturn", root.transform);
			// Both buttons start inactive. The menu one calls open_menu, while the return one has
			// no listener and only reaches the form as m_returnButton.
			var menu = button("HistoryMenu", root.transform, form, "open_menu");
			back.gameObject.SetActive(false);
			menu.gameObject.SetActive(false);
			set(form, "m_returnButton", back);
			set(form, "m_menuButton", menu);
			return root;
		}
	}
}

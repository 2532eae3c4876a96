/*
 * Viewer that shows one cat folder and one pause at a time on every locator at once, with cat and
 * pause buttons and a close button back to the Entry scene. Folder keys are sorted once in Start.
 * On each load_cat the pause list is copied and sorted so sit comes first, and m_pause indexes
 * that sorted copy. Changing the cat wraps around at both ends and resets the pause index to 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using galdelio.data;
using galdelio.common;
using galdelio.game;

namespace galdelio.cat_viewer
{
	/**
	 * @brief 猫ビュワーメイン
	 */
	public class CatViewerMain : MonoBehaviour
	{
		[SerializeField] private SpriteHolder[] m_catLocators;
		[SerializeField] private Button m_catPrev;
		[SerializeField] private Button m_catNext;
		[SerializeField] private Text m_catLabel;
		[SerializeField] private Button m_pausePrev;
		[SerializeField] private Button m_pauseNext;
		[SerializeField] private Text m_pauseLabel;
		[SerializeField] private Button m_closeButton;

		private int m_cat;
		private int m_pause;
		private string[] m_keys;

		private void Start()
		{
			m_keys = valretra.FkSingleton<CatPauseInfoList>.instance.get_keys();
			System.Array.Sort(m_keys);

			m_cat = 0;
			m_pause = 0;
			load_cat();
			
			m_catPrev.onClick.AddListener( () => { change_cat(-1); } );
			m_catNext.onClick.AddListener( () => { change_cat(1); } );
			m_pausePrev.onClick.AddListener( () => { change_pause(-1); } );
			m_pauseNext.onClick.AddListener( () => { change_pause(1); } );
			m_closeButton.onClick.AddListener( return_to_title );
		}

		/**
		 * @brief 猫をロード
		 */
		private void load_cat()
		{
			string dir = m_keys[m_cat];
			// Clone lets the sort reorder a private copy instead of the array held by
			// CatPauseInfoList.
			string[] pauses = (string[])valretra.FkSingleton<CatPauseInfoList>.instance.get_pause_info(dir).pauses.Clone();
			System.Array.Sort(pauses, new PauseCompare());
			string pause = pauses[m_pause];
			
			foreach(var locator in m_catLocators)
			{
				locator.destroy_sprite();
				locator.load_sprite_from_resources(RoomObjectBase.RES_ROOM_CAT + "/" + dir, pause);
			}

			m_catLabel.text = dir;
			m_pauseLabel.text = pause;
			update_button_state();
		}

		/**
		 * @brief ボタンの状態更新
		 */
		private void update_button_state()
		{
			m_pausePrev.interactable = m_pause > 0;
			// change_pause does not bound m_pause, so these interactable flags are what keep it
			// within 0 to count minus 1.
			m_pauseNext.interactable = (m_pause + 1) < valretra.FkSingleton<CatPauseInfoList>.instance.get_pause_info(m_keys[m_cat]).pauses.Length;
		}

		/**
		 * @brief 猫の切り替え
		 */
		private void change_cat(int delta)
		{
			m_pause = 0;
			// C# % keeps the sign of the left operand, so stepping back from 0 gives -1 and the
			// next line maps it to the end; with 4 keys, 0 - 1 gives -1, which becomes 3.
			m_cat = (m_cat + delta) % m_keys.Length;
			if(m_cat < 0) m_cat = m_keys.Length + m_cat;
			load_cat();
		}

		/**
		 * @brief ポーズの切り替え
		 */
		private void change_pause(int delta)
		{
			m_pause += delta;
			load_cat();
		}

		/**
		 * @brief タイトル画面に戻る
		 */
		private void return_to_title()
		{
			SceneManager.LoadScene("Entry");
		}

		/**
		 * @brief 内部的に使う、galdelioキャラクターシステム専用のポーズ名の比較処理
		 */
		private class PauseCompare : System.Collections.Generic.IComparer<string>{
			public int Compare(string x, string y){
				// sit sorts before everything else; other names compare case-insensitively, so
				// Jump and jump are equal.
				if(x == "sit") return -1; // sitは常に最優先
				if(y == "sit") return 1; // sitは常に最優先
				return new System.Collections.CaseInsensitiveComparer().Compare(x, y);
			}
		}
	}
}

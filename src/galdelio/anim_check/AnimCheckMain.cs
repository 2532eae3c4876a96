/*
 * Scene that previews one cat sprite folder at a time by spreading its pause sprites over the
 * RoomCatHolder children. The prev and next buttons move the folder index and call load_cat.
 * load_cat clears every holder, shuffles them, fills as many holders as there are pauses, and
 * refreshes the label and button states.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using galdelio.data;
using galdelio.common;
using galdelio.game;

namespace galdelio.anim_check
{
	/**
	 * @brief アニメーション確認メイン
	 */
	public class AnimCheckMain : MonoBehaviour
	{
		private Animator m_animator;

		[SerializeField] private Text m_catLabel;
		[SerializeField] private Button m_catPrev;
		[SerializeField] private Button m_catNext;

		private int m_cur = 0;
		private float m_counter = 0.0f;

		/// <summary>
		/// Folder names under the room cat resource path, each looked up by name in
		/// CatPauseInfoList.
		/// </summary>
		private string[] m_spriteFolders = { 
			"G0001", 
			"check_0001",
			"check_0002",
			"check_0003",
			"check_0004",
			"check_0005"
		};

		public void Start()
		{
			m_cur = 0;
			load_cat();
			
			m_catPrev.onClick.AddListener( () => { change_cat(-1); } );
			m_catNext.onClick.AddListener( () => { change_cat(1); } );
		}
		
		/**
		 * @brief 猫の切り替え
		 */
		private void change_cat(int delta)
		{
			m_cur = valtedor.ValteDorUtil.clamp(m_cur + delta, 0, m_spriteFolders.Length);
			load_cat();
		}
		
		/**
		 * @brief ボタンステートの更新
		 */
		private void update_button_state()
		{
			m_catPrev.interactable = m_cur > 0;
			// Next stays enabled only while another folder follows; with six folders it turns off
			// at index 5.
			m_catNext.interactable = (m_cur + 1) < m_spriteFolders.Length;
		}

		/**
		 * @brief ロード
		 */
		private void load_cat()
		{
			// 一旦全てのスプライトを破棄
			RoomCatHolder[] holders = GetComponentsInChildren<RoomCatHolder>();
			foreach(var holder in holders)
			{
				holder.destroy_sprite();
			}

			string dir = m_spriteFolders[m_cur];
			string[] pauses = valretra.FkSingleton<CatPauseInfoList>.instance.get_pause_info(dir).pauses;
			
			// ランダムに並び替える
			valretra.FkUtil.random_shuffle(holders);
			
			int index = 0;
			foreach(var holder in holders)
			{
				if(index >= pauses.Length) break;
				
				holder.load_sprite_from_resources(RoomObjectBase.RES_ROOM_CAT + "/" + dir, pauses[index]);
				index++;
			}
			
			m_catLabel.text = dir;
			
			update_button_state();
		}
		
		private void Update()
		{

		}

		/**
		 * @brief タイトルに戻る
		 */
		public void return_to_title()
		{
			SceneManager.LoadScene("Entry");
		}	
	}
}

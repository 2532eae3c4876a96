/*
 * Debug panel whose static table of forced values is read through forceHour, forceDOW,
 * forceElapsed and forceSpawn, and written by DebugSpinButton; -1 means no override. The panel
 * shows the last spawn time and refreshes the spinner labels. It offers a save reset, unlocking
 * every book entry, and clearing the what's-new version. OpenDebugButton hides ads on opening, and
 * on_close_click shows them again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using valretra;
using lanralin;
using galdelio.ads;
using galdelio.data;
using galdelio.sound;
using System;
using System.Collections.Generic;

namespace galdelio.ui
{
	public class DebugUI : UIBehaviour
	{
		// 「最後にスポーンした日付」を表示するためのテキストオブジェクト
		[SerializeField]
		Text m_lastSpawnText = null;

		//--------------------------------------------------
		// デバッグ
		//--------------------------------------------------
		// 強制的に設定させる値を管理する辞書
		private static Dictionary<string, int> m_intValues = new Dictionary<string, int>()
		{
			{"hour", -1 },
			{"dow", -1 },
			{"elapsed", -1 },
			{"spawn", -1 }
		};

		/// <summary>
		/// The values are static, so they outlive the panel and are shared by every instance.
		/// </summary>
		public static int forceHour {
			get { return get_int_value("hour"); }
		}
		public static int forceElapsed {
			get { return get_int_value("elapsed"); }
		}
		public static int forceDOW {
			get { return get_int_value("dow"); }
		}
		public static int forceSpawn {
			get { return get_int_value("spawn"); }
		}

		/// <summary>
		/// Reading a key outside the four preset ones throws KeyNotFoundException, while
		/// set_int_value adds such a key.
		/// </summary>
		public static int get_int_value(string key)
		{
			return m_intValues[key];
		}

		public static void set_int_value(string key, int value)
		{
			m_intValues[key] = value;
		}


		//--------------------------------------------------
		// デバッグ メソッド
		//--------------------------------------------------
		// 「CLOSE」ボタンから、デバッグフォームを閉じる
		public void on_close_click()
		{
			Ads.instance.show();
			gameObject.SetActive(false);
		}
		
		protected override void Start()
		{
			base.Start();

			// 最新スポーン時刻を更新
			update_display_info();
		}
		
		/// 表示データを更新
		void update_display_info()
		{
			// 前回のスポーン日時
			long lastSpawnDate = GameDataManager.instance.playData.lastSpawnDate;
			// A serial of 0 or below means no spawn has been recorded.
			if (lastSpawnDate > 0) {
				// スポーン日時をシリアルの数値から再構築
				DateTime date = FkUtil.serial_to_date_time(GameDataManager.instance.playData.lastSpawnDate).ToLocalTime();
				
				// 「前回スポーン呼び出し日時」を書く
				m_lastSpawnText.text = string.Format("Last KOTATU Open {0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}",
					date.Year, date.Month, date.Day,
					date.Hour, date.Minute);
			}
			else {
				// 未スポーンのまま
				m_lastSpawnText.text = "Last KOTATU Open ---";
			}

			// スピンボタンのラベル更新
			DebugSpinButton[] buttons = GetComponentsInChildren<DebugSpinButton>();
			// Refreshes every spinner under this panel so its label matches the current static
			// value.
			foreach (DebugSpinButton button in buttons) {
				button.update_label();
			}
		}

		/// セーブデータを削除
		public void reset_save_data()
		{
			// Followed by refreshing the display and reapplying sound settings, so the panel and
			// the sound reflect the reset data.
			GameDataManager.instance.reset_data();
			update_display_info();

			SoundManager.instance.apply_settings();		// サウンドマネージャに設定を反映
		}

		/// 図鑑アイテムを全オープン
		public void book_full_open()
		{
			// 全図鑑アイテムの未開放項目を開放
			string[] catKeys = FkSingleton<CatDefList>.instance.get_keys();
			foreach (string key in catKeys) {
				// Keys already met keep their records; each other key gets one encounter stamped
				// with the current time, and a single save follows the loop.
				if (GameDataManager.instance.get_encount_times(key) == 0) {
					// 現在日時を記録させて図鑑に登録
					GameDataManager.instance.add_encount(key, FkUtil.date_time_to_serial(DateTime.Now));
				}
			}
			GameDataManager.instance.save();
		}

		/// NEWフラグを強制クリア
		public void clear_whats_new_flag()
		{
			// Clears the stored version string and saves at once.
			GameDataManager.instance.playData.whatsNewVersion = string.Empty;
			GameDataManager.instance.save();
		}

	}
}

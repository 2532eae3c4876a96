/*
 * Persistent singleton that owns play progress, preferences and the per-cat encounter dictionary.
 * At construction it picks the platform storage and loads. save wraps the three in a SaveData,
 * serializes it to XML and passes it to storage. reset_data replaces everything with defaults and
 * saves at once. Encounter changes stay in memory until save is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Debug = UnityEngine.Debug;
using valretra;

namespace galdelio.data {
	/** ゲームデータ管理 */
	public class GameDataManager : FkSingletonMonoBehaviour<GameDataManager> {
		/** データパス */
		public static string DATA_PATH { get { return FkUnityUtil.get_app_data_path() + "/save.xml"; } }
		
		/** 保存データ */
		public PlayData playData { get { return m_playData; } }
		
		/** 個人設定データ */
		public Preferences preferences { get { return m_preferences; } }

		//=========================================

		/** コンストラクタ */
		public GameDataManager() {
			// Android goes through the Java bridge; every other platform uses file storage.
			m_dataIO = Application.platform == RuntimePlatform.Android ? (GameDataIOInterface)new GameDataIOAndroid() : new GameDataIO();
			load(true);
		}

		/** 永続化シングルトン */
		protected override bool isPersistentSingleton { get { return true; } }

		/** ロード */
		private void load(bool restoreIfFailed) {
			// XMLデータをデシリアライズ
			try {
				string xml = m_dataIO.load();
				// An empty string is handled like a missing save: the throw sends it to the catch,
				// which resets.
				if(xml.Length > 0) {
					StringReader sr = new StringReader(xml);
					XmlSerializer deserializer = new XmlSerializer(typeof(SaveData));
					// Malformed XML makes Deserialize throw. A duplicate encounter key in
					// get_encount_infos also throws. Both reach the reset branch below.
					SaveData saveData = (SaveData)deserializer.Deserialize(sr);
					m_playData = saveData.playData;
					m_preferences = saveData.preferences;
					m_encountInfos = saveData.get_encount_infos();
				} else {
					throw new Exception();
				}
			} catch(Exception e) {
				// A failed read (an I/O or Java bridge error other than a missing file) is passed on,
				// so the stored save is not overwritten. A missing or malformed save discards all
				// progress and writes fresh defaults.
				if((e is IOException && !(e is FileNotFoundException)) || e is AndroidJavaException) throw;
				reset_data();
				// Only the constructor's load asks for a restore. on_restore loads with false, so
				// a failed restore cannot request another one. Both storage classes shown leave
				// request_restore empty.
				if(restoreIfFailed) {
					m_dataIO.request_restore();
				}
			}
		}
		
		/** 保存 */
		public void save() {
			// シリアライズ
			var saveData = new SaveData();
			saveData.playData = m_playData;
			saveData.preferences = m_preferences;
			saveData.set_encount_infos(m_encountInfos);
			
			// XMLデータをシリアライズ
			MemoryStream memoryStream = new MemoryStream();
			XmlSerializer serializer = new XmlSerializer(saveData.GetType());
			StreamWriter streamWriter = new StreamWriter(memoryStream, Encoding.UTF8);
			serializer.Serialize(streamWriter, saveData);
			byte[] byteArray = memoryStream.ToArray();

			// StreamWriter with Encoding.UTF8 writes the 3-byte UTF-8 preamble first; skipping it
			// keeps the string from starting with a BOM character.
			string xml = Encoding.UTF8.GetString(byteArray, 3, byteArray.Length - 3); // BOMを除外
			m_dataIO.save(xml);
		}

		/** 復元時呼び出し */
		public void on_restore() {
			load(false);
		}

		/** データを初期化する */
		public void reset_data() {
			// File.Delete does not throw when the file is absent.
			File.Delete(DATA_PATH);
			m_playData = new PlayData();
			m_preferences = new Preferences();
			m_encountInfos = new Dictionary<string, EncountInfo>(100);
			// The fresh defaults are written right away, so the next load finds a valid save.
			save();
		}

		/** 出会いを追加する */
		public void add_encount(string key, long date) {
			// A repeat meeting only raises the count; firstMeetDate keeps the value from the first
			// call.
			if(m_encountInfos.ContainsKey(key)) {
				m_encountInfos[key].encountTimes++;
			} else {
				EncountInfo info = new EncountInfo();
				info.key = key;
				info.firstMeetDate = date;
				info.encountTimes = 1;
				m_encountInfos.Add(key, info);
			}
		}

		/** 出会い回数を返す */
		public int get_encount_times(string key) {
			if(m_encountInfos.ContainsKey(key)) {
				return m_encountInfos[key].encountTimes;
			}
			// An unknown key counts as never met.
			return 0;
		}

		/** 初めて出会った時間を時刻シリアライズ値で返す */
		public long get_1st_meet_time_serial(string key) {
			if(m_encountInfos.ContainsKey(key)) {
				return m_encountInfos[key].firstMeetDate;
			}
			// An unknown key yields 0 as the time serial.
			return 0L;
		}

		//============================
		
		private PlayData m_playData;
		private Preferences m_preferences;
		
		/// <summary>
		/// Keyed by cat key. It is flattened to an array for XML and rebuilt on load.
		/// </summary>
		private Dictionary<string, EncountInfo> m_encountInfos;		// 猫との出会い
		
		private GameDataIOInterface m_dataIO;		// データIO
	}
}

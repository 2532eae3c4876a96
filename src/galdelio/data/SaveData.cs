/*
 * XML root of the save file. It holds play data, preferences, a version number and the encounter
 * records. The encounter dictionary is flattened to an array, since XmlSerializer cannot serialize
 * Dictionary.
 */
using System.Collections.Generic;
using valretra;
using UnityEngine;

namespace galdelio.data {
/** セーブデータ */
public class SaveData {
	public SaveData() {}
	
	public PlayData playData {
		get {return m_playData;}
		set {m_playData = value;}
	}

	public Preferences preferences {
		get {return m_preferences;}
		set {m_preferences = value;}
	}
	
	/// <summary>
	/// Starts at SAVE_DATA_VERSION (1). On load, a version stored in the XML overwrites it.
	/// </summary>
	public int version { // セーブデータバージョン
		get {return m_version;}
		set {m_version = value;}
	}

	public EncountInfo[] encountInfos {
		get {return m_encountInfos;}
		set {m_encountInfos = value;}
	}

	/** シリアライズ用に辞書型をアレイに変換する */
	public void set_encount_infos(Dictionary<string, EncountInfo> infos) {
		m_encountInfos = new EncountInfo[infos.Count];
		// The array order follows the dictionary's enumeration order.
		infos.Values.CopyTo(m_encountInfos, 0);
	}
	
	/** 辞書型を返す */
	public Dictionary<string, EncountInfo> get_encount_infos() {
		var infos = new Dictionary<string, EncountInfo>(encountInfos.Length);
		foreach(var info in encountInfos) {
			// A repeated key in the saved array throws ArgumentException. GameDataManager.load
			// turns that into a data reset.
			infos.Add(info.key, info);
		}
		return infos;
	}

	//==========================

	// セーブデータバージョン
	static readonly int SAVE_DATA_VERSION = 1;

    private int m_version = SAVE_DATA_VERSION;
	private PlayData m_playData;
	private Preferences m_preferences;
	private EncountInfo[] m_encountInfos;
}
}

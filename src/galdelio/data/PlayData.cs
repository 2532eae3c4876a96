/*
 * Serializable progress values: last tutorial and What's New versions seen, first-play flag, last
 * spawn time.
 */
namespace galdelio.data {
    /** プレイのデータ */
    public class PlayData {
        public PlayData() {
        }

        public int tutorialVersion { // 最後に見たチュートリアルのバージョン
            get {return m_tutorialVersion;}
            set {m_tutorialVersion = value;}
        }

        public bool firstPlayDone { // ファーストプレイ終了フラグ
            get {return m_firstPlayDone;}
            set {m_firstPlayDone = value;}
        }

        public string whatsNewVersion { // 最後に見たWhat's New のバージョン
            get {return m_whatsNewVersion;}
            set {m_whatsNewVersion = value;}
        }

        /// <summary>
        /// A time serial stored as a long, 0 in a fresh PlayData.
        /// </summary>
        public long lastSpawnDate { // 最後に猫が出現した時刻
            get {return m_lastSpawnDate;}
            set {m_lastSpawnDate = value;}
        }

        //===========================

        private int m_tutorialVersion;
        private bool m_firstPlayDone;
        /// <summary>
        /// Initialized to empty rather than null, so a fresh PlayData has a usable string.
        /// </summary>
        private string m_whatsNewVersion = string.Empty;
        private long m_lastSpawnDate;
    }
}

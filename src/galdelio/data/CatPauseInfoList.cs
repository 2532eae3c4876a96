/*
 * Singleton that deserializes the CatPauseInfo list from the "Xml/cat_pauses" resource once, at
 * construction. It indexes the list by key for random excuse picks and direct lookups.
 */
using System.Collections.Generic;
using valretra;

namespace galdelio.data {
    public class CatPauseInfoList : FkSingleton<CatPauseInfoList> {
        /** コンストラクタ */
        public CatPauseInfoList() {
            // テキストをデシリアライズ
            List<CatPauseInfo> data = valretra.FkUnityUtil.deserialize_from_resource<List<CatPauseInfo>>("Xml/cat_pauses");
            m_pauseInfos = new Dictionary<string, CatPauseInfo>(data.Count);
            
            // 入れ替える
            foreach(var info in data) {
                // Dictionary.Add throws on a repeated key, so every key in the resource must be
                // unique.
                m_pauseInfos.Add(info.key, info);
            }
        }

        /** 猫が去っていくときの言い訳をランダムに選んで返す */
        public string get_pause_at_random(string key) {
            // An unknown key throws KeyNotFoundException rather than returning null.
            return m_pauseInfos[key].get_pause_at_random();
        }

        /** 情報を返す */
        public CatPauseInfo get_pause_info(string key) {
            return m_pauseInfos[key];
        }

        /** 言い訳情報のキーを配列で返す */
        public string[] get_keys() {
            string[] keys = new string[m_pauseInfos.Count];
            // The keys come out in the dictionary's enumeration order, not sorted.
            m_pauseInfos.Keys.CopyTo(keys, 0);
            return keys;
        }
        
        //========================================================

        private Dictionary<string, CatPauseInfo> m_pauseInfos;
    }
}

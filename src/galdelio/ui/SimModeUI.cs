/*
 * Simulates which cats would actually appear. For every hour, weekday and elapsed-table slot it
 * rolls each cat's spawn probability, passes the hits through random_shuffle and keeps at most
 * ten, counting appearances per cat key. The display lists every book entry's key with its count,
 * its share of all appearances and its rate per try. Counts build up across runs until reset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;
using galdelio.data;
using galdelio.ads;
using valretra;

namespace galdelio.ui {
    public class SimModeUI : UIBehaviour {
        [SerializeField]
        Text m_text;

        /// <summary>
        /// Appearance count per cat key. Keys that never spawned are absent and shown as 0.
        /// </summary>
        Dictionary<string, int> m_counter;

        int m_totalTries;

        /// <summary>
        /// Created in the constructor so update_display, called from Start, works before any run.
        /// </summary>
        public SimModeUI() {
            m_counter = new Dictionary<string, int>();
        }

        protected override void Start() {
            base.Start();
            update_display();
        }

        public void on_close_click() {
            Ads.instance.show();
            gameObject.SetActive(false);
        }

        public void reset() {
            m_counter = new Dictionary<string, int>();
            m_totalTries = 0;
            update_display();
        }

        public void run() {
            int   maxCat = 10;
            var cats     = FkSingleton<CatDefList>.instance.get_cats();
            // The slot count is taken from the first cat, so an empty cat list throws here.
            int   tables = cats[0].elapsedTable.Length;
            for(int hour=0; hour<24; ++hour) {
                for(int wday=0; wday<7; ++wday) {
                    for(int j=0; j<tables; ++j) {
                        ++m_totalTries; // トライカウントはスポーンチェックの前にしないと各猫種で読むデータが異なり傾向に偏り出る
                        // A fresh list for each try; maxCat is only its initial capacity and does
                        // not limit how many hits it holds.
                        var spawnCat = new List<CatGameObjDef>(maxCat);
                        foreach(var cat in cats) {
                            var prob = cat.get_spawn_probability(hour, wday, j);
                            if(prob>0 && UnityEngine.Random.Range(0f, 1f)<=prob) {
                                spawnCat.Add(cat);
                            }
                        }

                        // This runs before the cap, so the order it leaves decides which hits are
                        // kept when more than ten spawn.
                        spawnCat.random_shuffle();
                        // For example, 13 hits → only the first 10 are counted, while 4 hits → all
                        // 4 are counted.
                        var quota = UnityEngine.Mathf.Min(spawnCat.Count, maxCat);
                        for(int i=0; i<quota; ++i) {
                            var key = spawnCat[i].key;
                            // Adds 1 to an existing count, or starts a new key at 1.
                            m_counter[key]
                                = m_counter.ContainsKey(key)
                                ? (m_counter[key]+1)
                                : 1;
                        }
                    }
                }
            }
            update_display();
        }

        void update_display() {
            string text = string.Empty;
            int total = 0;
            foreach(int counter in m_counter.Values) {
                total += counter;
            }
            // Both divisors are at least 1, so an empty simulation shows 0% instead of dividing by
            // zero.
            total = UnityEngine.Mathf.Max(total, 1);
            var totalTriesLocal = UnityEngine.Mathf.Max(m_totalTries, 1);
            // Rows follow BookDefList order and are matched to counts by key. Counted keys missing
            // from that list aren't shown but still add to total.
            for(int i=0; i<FkSingleton<BookDefList>.instance.num_of_items(); ++i) {
                var key = FkSingleton<BookDefList>.instance.get_item(i).key;
                var counter = m_counter.ContainsKey(key) ? m_counter[key] : 0;
                // rate is this key's share of all counted appearances, and rateTries is
                // appearances per try. For example, 42 appearances over 168 tries → 25.0000%.
                var rate    = counter*100f/total;
                var rateTries = counter*100f/totalTriesLocal;
                text += string.Format("  {0} : {1,8}  ( {2:##0.0000 }% )  [ {3:##0.0000 }% ]\n", key, counter, rate, rateTries);
            }

            m_text.text = text;
        }
    }
}

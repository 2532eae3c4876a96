/*
 * Estimates how many cats spawn on average for each elapsed-table slot by repeatedly sampling
 * every cat's spawn probability. reset sizes one counter per slot from the first cat's table. run
 * adds ten passes over all 24 hour by 7 weekday pairs. Both then refresh the text. on_close_click
 * also clears the counts, shows ads and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using galdelio.data;
using galdelio.ads;
using valretra;

namespace galdelio.ui {
    public class AverageSimModeUI : UIBehaviour {
        [SerializeField]
        Text m_text;

        /// <summary>
        /// One counter per elapsed-table slot, sized in reset (called from Start); run indexes it
        /// by slot.
        /// </summary>
        int[] m_counter;
        int   m_totalTries;

        protected override void Start() {
            base.Start();
            reset();
        }

        public void on_close_click() {
            reset();
            Ads.instance.show();
            gameObject.SetActive(false);
        }

        public void reset() {
            var cats = FkSingleton<CatDefList>.instance.get_cats();
            // The slot count comes from cats[0] alone, and an empty cat list throws here. run then
            // queries every cat at each of these slots.
            int tables = cats[0].elapsedTable.Length;
            m_counter = new int[tables];
            m_totalTries = 0;
            update_display();
        }

        public void run() {
            var cats = FkSingleton<CatDefList>.instance.get_cats();
            // Ten passes over 24 hours × 7 weekdays add 1680 tries per run.
            for(int i=0; i<10; ++i) {
                for(int hour=0; hour<24; ++hour) {
                    for(int wday=0; wday<7; ++wday) {
                        for(int j=0; j<m_counter.Length; ++j) {
                            foreach(var cat in cats) {
                                var prob = cat.get_spawn_probability(hour, wday, j);
                                // A cat counts as spawned when a uniform draw in [0,1] is at most
                                // its probability; cats with zero probability are skipped.
                                if(prob>0 && UnityEngine.Random.Range(0f, 1f)<=prob) {
                                    ++m_counter[j];
                                }
                            }
                        }
                        // A try is one hour/weekday pair, counted once after all slots and cats
                        // are sampled. The display therefore shows average spawns per pair.
                        ++m_totalTries;
                    }
                }
            }
            update_display();
        }

        void update_display() {
            string text = string.Empty;
            // With no tries yet the factor is 0, so every rate shows 0 instead of dividing by
            // zero.
            float ooTotalTries = m_totalTries>0 ? 1f/m_totalTries : 0;
            for(int j=0; j<m_counter.Length; ++j) {
                // Each line labels slot j as j*10 (slot 3 → 30) and shows its count divided by
                // tries. For example, 840 hits over 1680 tries → 0.5000.
                text += string.Format(" {0,4} :　　　　　{1:##0.0000}\n", j*10,m_counter[j]*ooTotalTries);
            }
            m_text.text = text;
        }
    }
}

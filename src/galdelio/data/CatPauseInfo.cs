/*
 * One cat's set of leave-taking excuses, keyed by cat, with a random pick among them.
 */
using valretra;
using UnityEngine;

namespace galdelio.data {
    /** 猫が去っていくときの情報。複数パターンあるのでランダム選択してセットする */
    public class CatPauseInfo {
        public CatPauseInfo() {
        }

        public string key { get; set; }
        public string[] pauses { get; set; }

        /** 猫が去っていくときの言い訳をランダムに選んで返す */
        public string get_pause_at_random() {
            // The int overload of Random.Range excludes its upper bound, so every index from 0 to
            // Length-1 can be chosen. An empty array throws.
            return this.pauses[Random.Range(0, this.pauses.Length)];
        }
    }
}

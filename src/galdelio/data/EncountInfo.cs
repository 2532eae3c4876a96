/*
 * Per-cat encounter record, with key, first-meeting time serial and meeting count, stored inside
 * SaveData.
 */
namespace galdelio.data {
    /** 猫との出会い情報 */
    public class EncountInfo {
        public EncountInfo() {
        }

        public string key { get; set; } // 猫を特定するキー

        public long firstMeetDate { get; set; } // 初めて出会った時刻

        public int encountTimes { get; set; } // 出会った回数
    }
}

/*
 * File-based save storage used on every platform except Android. It writes and reads the save XML
 * as UTF-8 text at GameDataManager.DATA_PATH.
 */
using System.IO;
using System.Text;
using valretra;

namespace galdelio.data {
    /** ゲームデータ入出力（iOS版） */
    public class GameDataIO : GameDataIOInterface {
        /** コンストラクタ */
        public GameDataIO() {
        }

        /** 保存 */
        public void save(string xml) {
            // FileMode.Create truncates an existing save, so each call replaces the whole file.
            using(FileStream fs = new FileStream(GameDataManager.DATA_PATH, FileMode.Create)) {
                using(StreamWriter sw = new StreamWriter(fs, Encoding.UTF8)) {
                    sw.Write(xml);
                }
            }
        }

        /** 読み込み */
        public string load() {
            // FileMode.Open throws FileNotFoundException when no save exists. GameDataManager.load
            // treats that as "no save" and resets.
            using(FileStream fs = new FileStream(GameDataManager.DATA_PATH, FileMode.Open)) {
                using(StreamReader sr = new StreamReader(fs)) {
                    return sr.ReadToEnd();
                }
            }
        }

        /** 復元要求 */
        public void request_restore() {
            // なし
        }
    }
}

/*
 * Android save storage that hands the save XML to static methods of a Java class, and gets it back
 * from them, through AndroidNativeCallHelper.
 */
using valretra;

namespace galdelio.data {
    /** ゲームデータ入出力（Android版） */
    public class GameDataIOAndroid : valretra.AndroidNativeCallHelper, GameDataIOInterface {
        /** コンストラクタ */
        public GameDataIOAndroid() {
        }
        
		/// <summary>
		/// Names the Java class that call_static targets. Both "save" and "load" must exist there
		/// as static methods.
		/// </summary>
		protected override string get_java_class_name() {
			return "com.rallero.galdelio.GaldelioUnityInterface";
		}

        /** 保存 */
        public void save(string xml) {
			call_static("save", xml);
        }

        /** 読み込み */
        public string load() {
 			return call_static<string>("load");
        }

        /** 復元要求 */
        public void request_restore() {
			// なし
        }
    }
}

/*
 * Audio settings for the master, bgm and se channels. Each channel starts unmuted at volume 1.0,
 * and a channel is found by its key.
 */
using valretra;

namespace galdelio.data {
	/** 設定情報 */
	public class Preferences {
		/** 音情報 */
		public class AudioVolume {
			public AudioVolume() { mute = false; volume = 1.0f; }
			/// <summary>
			/// Chains to the default constructor, so mute and volume defaults are set before the
			/// key.
			/// </summary>
			public AudioVolume(string key_) : this() { key = key_; }
			public string key { get; set; }
			public bool mute { get; set; }
			public float volume { get; set; }
		}

		/** 音量設定 */
		public AudioVolume[] volumes { get; set; }

		/** コンストラクタ */
		public Preferences() {
			volumes = new AudioVolume[3];
			// インスペクタ表示させるために記録する
			volumes[0] = new AudioVolume("master");
			volumes[1] = new AudioVolume("bgm"   );
			volumes[2] = new AudioVolume("se"    );
		}

		/** 音量情報が入っているアレイを返す */
		public AudioVolume get_audio_volume(string key) {
			// Linear search over the array; the first entry with a matching key wins.
			foreach(var volume in volumes) {
				if(volume.key == key) {
					return volume;
				}
			}
			// An unknown key returns null, so callers must check the result.
			return null;
		}
	}
}

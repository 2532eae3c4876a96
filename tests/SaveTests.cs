using System;
using System.IO;
using galdelio.data;
using UnityEngine;
using Xunit;

namespace tests
{
	/// The save kept through the Android save interface, on the device stand-in's file.
	public class SaveTests
	{
		readonly string m_folder = Path.Combine(Path.GetTempPath(), "kotatsu-cats-tests", Guid.NewGuid().ToString("N"));

		public SaveTests()
		{
			Engine.reset();
			Application.persistentDataPath = m_folder;
		}

		string device_file { get { return Path.Combine(m_folder, "device_save.xml"); } }

		/// A new run: the world is gone and the manager is made anew.
		static GameDataManager next_run()
		{
			Engine.reset();
			return GameDataManager.instance;
		}

		[Fact]
		public void a_new_manager_loads_what_the_last_one_saved()
		{
			var data = GameDataManager.instance;
			data.add_encount("cat01", 42L);
			data.add_encount("cat01", 43L);
			data.playData.tutorialVersion = 1;
			data.preferences.get_audio_volume("bgm").volume = 0.25f;
			data.save();

			var loaded = next_run();
			Assert.Equal(2, loaded.get_encount_times("cat01"));
			Assert.Equal(42L, loaded.get_1st_meet_time_serial("cat01"));
			Assert.Equal(1, loaded.playData.tutorialVersion);
			Assert.Equal(0.25f, loaded.preferences.get_audio_volume("bgm").volume);
		}

		[Theory]
		[InlineData("not xml at all")]
		[InlineData("<SaveData><playData><tutorialVersion>1</tutorialVersion></playData><preferences /><encountInfos>"
			+ "<EncountInfo><key>cat01</key></EncountInfo><EncountInfo><key>cat01</key></EncountInfo></encountInfos></SaveData>")]
		public void a_broken_save_gives_fresh_defaults_written_anew(string broken)
		{
			Directory.CreateDirectory(m_folder);
			File.WriteAllText(device_file, broken);

			var data = next_run();
			Assert.Equal(0, data.playData.tutorialVersion);
			Assert.Equal(0, data.get_encount_times("cat01"));
			Assert.Contains("<SaveData", File.ReadAllText(device_file));
		}

		/// A failed read is no broken save: the stored one is kept for the next run.
		[Fact]
		public void a_save_that_cannot_be_read_now_is_kept()
		{
			GameDataManager.instance.playData.tutorialVersion = 1;
			GameDataManager.instance.save();

			using(new FileStream(device_file, FileMode.Open, FileAccess.Read, FileShare.None)) {
				Assert.ThrowsAny<Exception>(() => next_run());
			}
			Assert.Equal(1, next_run().playData.tutorialVersion);
		}

		/// Off Android the save is the file save.xml, written fresh when missing.
		[Fact]
		public void other_platforms_keep_the_save_in_a_file()
		{
			Application.platform = RuntimePlatform.IPhonePlayer;
			try {
				var data = GameDataManager.instance;
				Assert.True(File.Exists(GameDataManager.DATA_PATH));
				data.add_encount("cat01", 42L);
				data.save();
				Assert.Equal(1, next_run().get_encount_times("cat01"));
				Assert.False(File.Exists(device_file));
			}
			finally {
				Application.platform = RuntimePlatform.Android;
			}
		}
	}
}

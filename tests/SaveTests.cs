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

		[Fact]
		public void file_io_writes_and_reads_back()
		{
			var io = new GameDataIO();
			Assert.ThrowsAny<IOException>(() => io.load());
			io.save("<SaveData />");
			Assert.Equal("<SaveData />", io.load());
		}
	}
}

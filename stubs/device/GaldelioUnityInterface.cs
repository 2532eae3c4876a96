// Stand-in for the device side (the Android app's Java class, not on these machines): keeps the
// save text in a file in the app's data folder.
using System.IO;
using UnityEngine;

namespace com.rallero.galdelio
{
	public static class GaldelioUnityInterface
	{
		static string file_path { get { return Path.Combine(Application.persistentDataPath, "device_save.xml"); } }

		public static void save(string xml)
		{
			File.WriteAllText(file_path, xml);
		}

		/// An empty string while nothing was saved.
		public static string load()
		{
			return File.Exists(file_path) ? File.ReadAllText(file_path) : string.Empty;
		}
	}
}

using System;
using System.IO;
using System.Linq;
using player;
using UnityEngine;
using Xunit;

namespace tests
{
	/// A fresh run of the player with its own save folder, driven by the player's own commands.
	public abstract class PlayerTest : IDisposable
	{
		protected readonly string m_folder = Path.Combine(Path.GetTempPath(), "kotatsu-cats-tests", Guid.NewGuid().ToString("N"));

		protected PlayerTest()
		{
			Debug.writer = null;
			Debug.lines.Clear();
			Debug.errors.Clear();
			foreach(var key in new[] { "hour", "dow", "elapsed", "spawn" }) galdelio.ui.DebugUI.set_int_value(key, -1);
			Commands.start(m_folder);
		}

		public void Dispose()
		{
			Assert.Empty(Debug.errors);
		}

		/// Runs the commands; gives the last one's answer.
		protected static string run(params string[] commands)
		{
			string answer = null;
			foreach(var c in commands) answer = Commands.execute(c);
			return answer;
		}

		/// From the start to the title, past the first start's what's-new notice.
		protected static void to_title()
		{
			run("wait 2.5", "tap WhatsNewClose", "wait 1");
		}

		protected static string scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

		protected static bool input_on { get { return UnityEngine.Object.FindObjectOfType<UnityEngine.EventSystems.EventSystem>().enabled; } }

		protected static T find<T>(string name) where T : Component
		{
			var go = GameObject.Find(name);
			return go == null ? null : go.GetComponent<T>();
		}

		/// The log lines written since the given count of lines.
		protected static string[] log_since(int mark)
		{
			return Debug.lines.Skip(mark).ToArray();
		}
	}
}

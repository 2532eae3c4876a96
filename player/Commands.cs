/*
 * Turns text commands into simulated engine actions and reports the screen back as text. start
 * clears the Engine, sets the save folder and version, registers the scenes and loads Splash;
 * Program calls it once before any execute. execute splits a line into words and dispatches on the
 * first word. Commands that act on an object go through with_target, which picks one active object
 * by name; tap and set then run a frame through in_frame. show walks Engine.active_objects,
 * indenting each object by its parent depth and adding describe's tags for its components.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace player
{
	/// <summary>
	/// The player's typed input: one command a line, each answered with what it did.
	/// </summary>
	public static class Commands
	{
		/// <summary>
		/// The invariant culture makes "0.5" parse the same on every machine, and makes the 0.00
		/// formats in show print a point and not a comma.
		/// </summary>
		static readonly CultureInfo INV = CultureInfo.InvariantCulture;

		/// A new run: a fresh world whose save is kept in dataPath, starting at the Splash scene.
		public static void start(string dataPath)
		{
			Engine.reset();
			Application.persistentDataPath = dataPath;
			Application.version = typeof(galdelio.ui.TitleUI).Assembly.GetName().Version.ToString(3);
			Scenes.register();
			SceneManager.LoadScene("Splash");
			// Runs one frame after the load request, so Splash has had a frame before the first
			// command is read.
			Engine.run_frame();
		}

		/// Runs one command; quit and the end of input give null.
		public static string execute(string line)
		{
			// Only spaces separate words, and RemoveEmptyEntries drops runs of them, so "tap
			// Start" gives ["tap", "Start"]. A blank line gives an empty answer, which Program
			// does not print.
			var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0) return string.Empty;
			try {
				switch(words[0]) {
				// The answer echoes the word as it was typed, not the parsed value. "wait 1,5"
				// throws a FormatException and is answered "not a number".
				case "wait": Engine.run_seconds(number(words[1])); return "waited " + words[1] + " s";
				// with_target runs as the argument, so the tap has already happened when in_frame
				// runs the frame. swipe has no in_frame and runs no frame of its own.
				case "tap": return in_frame(with_target(words[1], go => TouchInput.tap(go)));
				case "swipe": return with_target(words[1], go => TouchInput.swipe(go, number(words[2])));
				case "set": return in_frame(with_target(words[1], go => set_value(go, words[2])));
				case "key":
					// The key name is matched without regard to case. An unknown name throws
					// ArgumentException, which is answered "unknown key".
					Input.press_key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					Engine.run_frame();
					return "key " + words[1];
				case "screen":
					// The (int) cast truncates, so "screen 1080.9 1920" asks for 1080. The answer
					// reads Screen.width and Screen.height back after the call.
					Screen.SetResolution((int)number(words[1]), (int)number(words[2]), true);
					return string.Format("screen {0} x {1}", Screen.width, Screen.height);
				case "leave":
					Engine.broadcast("OnApplicationFocus", false);
					Engine.broadcast("OnApplicationPause", true);
					return "the app is in the background";
				case "return":
					// return sends the same two messages as leave, in the reverse order.
					Engine.broadcast("OnApplicationPause", false);
					Engine.broadcast("OnApplicationFocus", true);
					return "the app is back";
				case "show": return show();
				// null makes Program stop reading input.
				case "quit": return null;
				}
			}
			catch(IndexOutOfRangeException) {
				// A command given too few words fails when it indexes words, including inside the
				// lambdas passed to with_target.
				return "missing argument: " + line;
			}
			catch(FormatException) {
				return "not a number: " + line;
			}
			catch(ArgumentException) {
				// Any ArgumentException from any command lands here, not only the one from
				// Enum.Parse.
				return "unknown key: " + line;
			}
			// Reached only when no case matched the first word.
			return "unknown command: " + words[0] + " (wait, tap, swipe, set, key, screen, leave, return, show, quit)";
		}

		/// The finger's events come in a frame, which then runs to its end.
		static string in_frame(string answer)
		{
			// The answer has already been computed before this runs. The frame lets the events the
			// action caused be processed before the answer is returned.
			Engine.run_frame();
			return answer;
		}

		static float number(string word) { return float.Parse(word, INV); }

		/// The active object of that name that a finger can reach, else the first one's answer.
		static string with_target(string name, Func<GameObject, string> action)
		{
			GameObject first = null;
			// A match that TouchInput.refuse passes (null) is used at once. Otherwise the first
			// match gets the action anyway, so its refusal becomes the answer. With no match at
			// all, action gets null.
			foreach(var go in Engine.active_objects()) {
				if(go.name != name) continue;
				if(TouchInput.refuse(go) == null) return action(go);
				if(first == null) first = go;
			}
			return action(first);
		}

		static string set_value(GameObject go, string value)
		{
			// with_target can hand over an object that was refused, so the check is repeated here
			// before any value changes.
			string refused = TouchInput.refuse(go);
			if(refused != null) return refused;
			var slider = go.GetComponent<Slider>();
			var toggle = go.GetComponent<Toggle>();
			// A slider wins over a toggle on the same object. A toggle goes on only for "on",
			// "true" or "1", matched with case, so "ON" turns it off.
			if(slider != null) slider.value = number(value);
			else if(toggle != null) toggle.isOn = value == "on" || value == "true" || value == "1";
			else return go.name + " is neither a slider nor a toggle";
			TouchInput.release(go);
			return "set " + go.name + " to " + value;
		}

		/// The screen as text: the scene, the fade, then what a person would see of each object.
		public static string show()
		{
			float fade = 0f;
			// The strongest alpha drawn this frame: alphas 0.3 and 0.8 give "fade 0.80", and
			// nothing drawn gives 0.00.
			foreach(var c in GUI.drawn_colors) fade = Mathf.Max(fade, c.a);
			var sb = new StringBuilder();
			sb.AppendFormat(INV, "scene {0}, fade {1:0.00}", SceneManager.GetActiveScene().name, fade);
			foreach(var go in Engine.active_objects()) {
				int depth = 0;
				// Counts ancestors, so a grandchild of a root object is indented four spaces.
				for(var p = go.transform.parent; p != null; p = p.parent) depth++;
				sb.Append('\n').Append(' ', depth * 2).Append(go.name).Append(describe(go));
			}
			return sb.ToString();
		}

		static string describe(GameObject go)
		{
			var sb = new StringBuilder();
			// The first test that matches wins, so a component that fits two tests gets only the
			// earlier tag. Text loses its trailing whitespace and shows line breaks as " / ", so
			// "Hi\nthere \n" prints "Hi / there".
			foreach(var c in go.GetComponents<Component>()) {
				if(c is EventSystem) sb.Append(((EventSystem)c).enabled ? " [input on]" : " [input off]");
				else if(c is Text) sb.AppendFormat(" \"{0}\"", ((Text)c).text.TrimEnd().Replace("\n", " / "));
				else if(c is lanralin.NumberSprite) sb.AppendFormat(" [number {0}]", ((lanralin.NumberSprite)c).number);
				else if(c is Image) sb.Append(image((Image)c));
				else if(c is SpriteRenderer) sb.Append(sprite((SpriteRenderer)c));
				else if(c is Button) sb.Append(((Button)c).interactable ? " [button]" : " [button off]");
				else if(c is Slider) sb.AppendFormat(INV, " [slider {0:0.00}]", ((Slider)c).value);
				else if(c is Toggle) sb.Append(((Toggle)c).isOn ? " [toggle on]" : " [toggle off]");
				else if(c is CanvasGroup) sb.AppendFormat(INV, " [alpha {0:0.00}]", ((CanvasGroup)c).alpha);
				else if(c is Animator && ((Animator)c).state_name != null) sb.Append(" [state " + ((Animator)c).state_name + "]");
			}
			// The off-screen check applies only to objects with a RectTransform that sit under a
			// Canvas.
			if(go.transform is RectTransform && go.GetComponentInParent<Canvas>() != null && !TouchInput.on_screen(go)) sb.Append(" (off screen)");
			return sb.ToString();
		}

		static string image(Image i)
		{
			// A hidden image reports neither its sprite nor its alpha. A missing sprite prints
			// "none".
			if(!i.enabled) return " [image hidden]";
			return string.Format(INV, " [image {0} a={1:0.00}]", i.sprite != null ? i.sprite.name : "none", i.color.a);
		}

		static string sprite(SpriteRenderer r)
		{
			if(!r.enabled) return " [sprite hidden]";
			return string.Format(INV, " [sprite {0} a={1:0.00}]", r.sprite != null ? r.sprite.name : "none", r.color.a);
		}
	}
}

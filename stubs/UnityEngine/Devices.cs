// Stand-in for the game engine (not on these machines): time, screen, keys, the application, the
// log, and the devices. Nothing draws and nothing plays: what a device does is a log line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Game time moves only when next_frame runs, a fixed 1/60 s per frame, not with the wall clock
	/// as in Unity; realtimeSinceStartup alone follows real time.
	/// </summary>
	public static class Time
	{
		static double m_time;
		static readonly System.Diagnostics.Stopwatch m_clock = System.Diagnostics.Stopwatch.StartNew();

		/// A fixed step of 1/60 s.
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get { return (float)m_time; } }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)m_clock.Elapsed.TotalSeconds; } }

		internal static double time_precise { get { return m_time; } }
		internal static void next_frame() { frameCount++; m_time += 1.0 / 60.0; }
		internal static void reset() { m_time = 0; frameCount = 0; }
	}

	public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class Screen
	{
		static int m_width, m_height;
		static ScreenOrientation m_orientation;

		static Screen() { reset(); }
		internal static void reset()
		{
			m_width = 1080; m_height = 1920;
			m_orientation = ScreenOrientation.AutoRotation;
		}

		public static int width { get { return m_width; } }
		public static int height { get { return m_height; } }
		/// A phone's density: 1080 x 1920 is about 5 inches.
		public static float dpi { get { return 420f; } }

		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }

		/// The size of the screen in pixels, as when the device is turned.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			// The fullscreen argument is ignored.
			m_width = width;
			m_height = height;
		}

		/// A fixed orientation turns the screen to it.
		public static ScreenOrientation orientation
		{
			get { return m_orientation; }
			set
			{
				m_orientation = value;
				bool portrait = value == ScreenOrientation.Portrait || value == ScreenOrientation.PortraitUpsideDown;
				bool landscape = value == ScreenOrientation.LandscapeLeft || value == ScreenOrientation.LandscapeRight;
				if((portrait && m_width > m_height) || (landscape && m_height > m_width)) {
					int w = m_width; m_width = m_height; m_height = w;
				}
				Debug.Log(string.Format("Screen: orientation {0} ({1} x {2})", value, m_width, m_height));
			}
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> m_down = new HashSet<KeyCode>();

		/// <summary>
		/// True only for keys given to press_key since the last reset; unlike Unity, no keyboard is
		/// read.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return m_down.Contains(key); }

		/// The key is down during the next frame.
		public static void press_key(KeyCode key) { m_down.Add(key); }
		internal static void reset() { m_down.Clear(); }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		/// The stand-in is an Android device; a test may set another platform.
		public static RuntimePlatform platform = RuntimePlatform.Android;

		static string m_persistentDataPath = Path.Combine(Path.GetTempPath(), "kotatsu-cats");

		/// Settable here, so that each run or test can keep its own folder.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(m_persistentDataPath); return m_persistentDataPath; }
			set { m_persistentDataPath = value; }
		}

		/// The program's version.
		public static string version { get; set; }
		public static int targetFrameRate { get; set; }

		static Application()
		{
			// Taken from the entry assembly's version in three parts, or "1.0.0" without one;
			// Unity's comes from the project settings and cannot be assigned.
			var entry = Assembly.GetEntryAssembly();
			var v = entry != null ? entry.GetName().Version : null;
			version = v != null ? v.ToString(3) : "1.0.0";
		}
	}

	public static class Debug
	{
		/// Every line logged in this run; the errors alone as well.
		public static readonly List<string> lines = new List<string>();
		public static readonly List<string> errors = new List<string>();
		/// Where the lines go as they happen; null keeps them quiet.
		public static TextWriter writer = Console.Out;

		public static void Log(object message) { write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { write("Warning: " + message); }
		public static void LogError(object message) { errors.Add(message.ToString()); write("Error: " + message); }
		public static void LogException(Exception e) { errors.Add(e.ToString()); write("Exception: " + e); }

		static void write(string line)
		{
			lines.Add(line);
			if(writer != null) writer.WriteLine(line);
		}
	}

	public class TextAsset : Object
	{
		readonly string m_text;
		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// Plays nothing: each sound is a log line with its clip, volume and mute.
	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_clip;
		[SerializeField] float m_volume = 1f;
		[SerializeField] bool m_Mute;

		public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
		public float volume { get { return m_volume; } set { m_volume = Mathf.Clamp01(value); } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }

		public void PlayOneShot(AudioClip clip) { report("one shot", clip, ""); }
		public void PlayDelayed(float delay) { report("play", m_clip, string.Format(" after {0:0.##} s", delay)); }
		public void Stop() { report("stop", m_clip, ""); }

		void report(string what, AudioClip clip, string extra)
		{
			Debug.Log(string.Format("Sound {0}: {1} {2}{3} (volume {4:0.##}{5})", name, what,
				clip != null ? clip.name : "none", extra, m_volume, m_Mute ? ", muted" : ""));
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color32[] m_pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			m_pixels = new Color32[width * height];
		}
		/// <summary>
		/// The format and mipChain arguments are ignored; pixels are always kept as Color32.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		static Texture2D m_white;
		public static Texture2D whiteTexture
		{
			get
			{
				if(m_white == null) {
					m_white = new Texture2D(4, 4) { name = "UnityWhite" };
					for(int i = 0; i < m_white.m_pixels.Length; i++) m_white.m_pixels[i] = new Color32(255, 255, 255, 255);
				}
				return m_white;
			}
		}

		/// Reads the screen, which is blank: nothing is drawn.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for(int y = 0; y < (int)source.height && destY + y < height; y++) {
				for(int x = 0; x < (int)source.width && destX + x < width; x++) {
					// Every pixel in range becomes opaque black, with parts past the texture's
					// edges skipped, where Unity would copy the rendered screen.
					m_pixels[(destY + y) * width + destX + x] = new Color32(0, 0, 0, 255);
				}
			}
		}
		/// <summary>
		/// Does nothing, unlike Unity, which uploads the pixels to the graphics card; EncodeToPNG
		/// reads the kept pixels directly.
		/// </summary>
		public void Apply() { }

		public byte[] EncodeToPNG() { return Png.encode(width, height, m_pixels); }
	}

	public class Sprite : Object
	{
		public Sprite(string name, Texture2D texture)
		{
			this.name = name;
			this.texture = texture;
		}
		public Texture2D texture { get; private set; }
		/// <summary>
		/// Always the whole texture, so a sprite cannot cover only part of a sheet as in Unity.
		/// </summary>
		public Rect textureRect { get { return new Rect(0, 0, texture.width, texture.height); } }
		public Rect rect { get { return textureRect; } }
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] int m_SortingOrder;
		[SerializeField] bool m_FlipX;
		[SerializeField] bool m_FlipY;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public bool flipX { get { return m_FlipX; } set { m_FlipX = value; } }
		public bool flipY { get { return m_FlipY; } set { m_FlipY = value; } }
	}

	/// Draws nothing: the textures drawn in this frame's OnGUI are kept with their colour.
	public static class GUI
	{
		public static Color color = Color.white;
		public static readonly List<Color> drawn_colors = new List<Color>();

		public static void DrawTexture(Rect position, Texture image) { drawn_colors.Add(color); }
		internal static void reset() { drawn_colors.Clear(); color = Color.white; }
	}

	public class Collider2D : Behaviour { }

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	/// Keeps the state it plays; entering a state runs that state's behaviours.
	public class Animator : Behaviour
	{
		[SerializeField] List<string> m_behaviourStates = new List<string>();
		[SerializeField] List<StateMachineBehaviour> m_behaviours = new List<StateMachineBehaviour>();

		public string state_name { get; private set; }

		public void add_state_behaviour(string state, StateMachineBehaviour behaviour)
		{
			m_behaviourStates.Add(state);
			m_behaviours.Add(behaviour);
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state_name = stateName;
			for(int i = 0; i < m_behaviours.Count; i++) {
				// Runs OnStateEnter at once inside Play with empty state info, and a layer of -1
				// is passed as 0; Unity enters states during its animator update.
				if(m_behaviourStates[i] == stateName) m_behaviours[i].OnStateEnter(this, new AnimatorStateInfo(), Mathf.Max(layer, 0));
			}
		}
	}

	/// An orthographic camera at its transform's position.
	public class Camera : Behaviour
	{
		[SerializeField] float m_orthographicSize = 5f;
		public float orthographicSize { get { return m_orthographicSize; } set { m_orthographicSize = value; } }

		float units_per_pixel { get { return 2f * m_orthographicSize / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Rotation is ignored and z passes through unchanged; Unity treats z as the distance
			// from the camera.
			var c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width * 0.5f) * units_per_pixel,
				c.y + (position.y - Screen.height * 0.5f) * units_per_pixel, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var c = transform.position;
			return new Vector3((position.x - c.x) / units_per_pixel + Screen.width * 0.5f,
				(position.y - c.y) / units_per_pixel + Screen.height * 0.5f, 0);
		}
	}

	public class Canvas : Behaviour
	{
		[SerializeField] int m_SortingOrder;
		[SerializeField] Camera m_Camera;
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }
	}

	public class CanvasGroup : Behaviour
	{
		[SerializeField] float m_Alpha = 1f;
		public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
	}

	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	/// Calls the static methods of the class of that full name among the loaded assemblies.
	public class AndroidJavaClass : IDisposable
	{
		readonly Type m_type;

		public AndroidJavaClass(string className)
		{
			foreach(var a in AppDomain.CurrentDomain.GetAssemblies()) {
				m_type = a.GetType(className);
				if(m_type != null) return;
			}
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		public void CallStatic(string methodName, params object[] args) { call(methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return (ReturnType)call(methodName, args); }

		object call(string methodName, object[] args)
		{
			var method = m_type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static);
			if(method == null) throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
			try {
				return method.Invoke(null, args);
			}
			catch(TargetInvocationException e) {
				throw new AndroidJavaException(e.InnerException.Message);
			}
		}

		public void Dispose() { }
	}
}

// Stand-in for the Unity engine's player loop (driven by Host), with Time, Input, Screen, Application, Resources and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	// The part of the engine that its host (the start or a test) drives: scenes, frames, input and settings.
	public static class Host
	{
		internal class Timed
		{
			internal Object target;
			internal string method;
			internal float due;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Timed> invokes = new List<Timed>();
		static List<Timed> destroys = new List<Timed>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		static string pendingScene;
		internal static bool building;
		internal static int frameCount;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static bool QuitRequested { get; internal set; }
		public static RuntimePlatform Platform { set { Application.platform = value; } }
		public static SystemLanguage Language { set { Application.systemLanguage = value; } }
		public static string PersistentDataPath { set { Application.persistentDataPath = value; } }

		public static void RegisterScene(int index, string name, Action build)
		{
			sceneNames[index] = name;
			scenes[name] = build;
		}

		// Clears every object, scene and setting, as a new start of the player would.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear(); sceneNames.Clear();
			pendingScene = null;
			frameCount = 0;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Input.Set(Vector3.zero, false);
			Input.NextFrame();
			Input.NextFrame();
			QuitRequested = false;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.systemLanguage = SystemLanguage.English;
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
			Screen.width = 1024;
			Screen.height = 768;
		}

		// Destroys what the scene change does not keep, then builds the scene registered under that name or index.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			}
			int index = -1;
			foreach (var pair in sceneNames)
			{
				if (pair.Value == name) index = pair.Key;
			}
			Application.loadedLevel = index;
			Application.loadedLevelName = name;
			int first = objects.Count;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (GameObject go in objects.GetRange(first, objects.Count - first))
			{
				if (go.transform.parent == null) AwakeTree(go);
			}
			// What the new scene's objects destroyed in Awake goes before their Start.
			foreach (Timed t in Due(destroys)) DestroyNow(t.target);
		}

		public static void LoadScene(int index) { LoadScene(sceneNames[index]); }

		internal static void RequestScene(string name) { pendingScene = name; }
		internal static void RequestScene(int index) { pendingScene = sceneNames.ContainsKey(index) ? sceneNames[index] : null; }

		// Sets the pointer and the held keys for the frames that follow.
		public static void SetInput(Vector3 pointer, bool pressed, params KeyCode[] keys) { Input.Set(pointer, pressed, keys); }

		// The sprites that a player would see: active, renderer and sprite enabled, alpha above 0.
		public static List<exSprite> Sprites()
		{
			List<exSprite> found = new List<exSprite>();
			foreach (GameObject go in objects)
			{
				exSprite s = go.GetComponent<exSprite>();
				if (s != null && s.isActiveAndEnabled && go.renderer != null && go.renderer.enabled && s.color.a > 0 && s.GetCurrentElement() != null) found.Add(s);
			}
			return found;
		}

		// Runs one frame that lasts `step` seconds of real time.
		public static void Step(float step)
		{
			frameCount++;
			Input.NextFrame();
			Time.deltaTime = step * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += step;
			List<Behaviour> all = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour b) all.Add(b);
				}
			}
			foreach (Behaviour b in all)
			{
				if (b.awoken && !b.started && b.isActiveAndEnabled)
				{
					b.started = true;
					if (Call(b, "Start", out object result) && result is IEnumerator routine) ((MonoBehaviour)b).StartCoroutine(routine);
				}
			}
			foreach (Behaviour b in all)
			{
				if (b.started && b.isActiveAndEnabled)
				{
					Call(b, "Update", out _);
				}
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.Ready) c.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Timed t in Due(invokes))
			{
				if (t.target) Call(t.target, t.method, out _);
			}
			foreach (Timed t in Due(destroys)) DestroyNow(t.target);
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		static List<Timed> Due(List<Timed> list)
		{
			List<Timed> due = list.FindAll(t => t.due <= Time.time);
			list.RemoveAll(due.Contains);
			return due;
		}

		internal static void Destroy(Object obj, float seconds)
		{
			if (obj) destroys.Add(new Timed { target = obj, due = Time.time + seconds });
		}

		internal static void KeepOnLoad(Object obj)
		{
			GameObject go = obj is Component c ? c.gameObject : obj as GameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.keepOnLoad = true;
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray())
				{
					if (!(c is Transform)) DestroyNow(c);
				}
				go.transform.SetParentLocal(null);
				go.transform.destroyed = true;
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c.awoken) Call(c, "OnDestroy", out _);
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		internal static void Awake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			Call(c, "Awake", out _);
		}

		internal static void AwakeTree(GameObject go)
		{
			if (building || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Awake(c);
			foreach (Transform child in go.transform) AwakeTree(child.gameObject);
		}

		// Calls a method with no parameters by name, public or private; false when the object has none.
		internal static bool Call(Object target, string name, out object result)
		{
			result = null;
			Type type = target.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
				{
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[(type, name)] = m;
			}
			if (m == null) return false;
			try { result = m.Invoke(target, null); }
			catch (TargetInvocationException e) { throw e.InnerException; }
			return true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Here real time advances only by each frame's step in Host.Step, not with the wall clock
		/// as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	/// <summary>
	/// Only Backspace and Escape are defined, with Unity's values 8 and 27; Unity's KeyCode has
	/// many more keys.
	/// </summary>
	public enum KeyCode
	{
		Backspace = 8,
		Escape = 27
	}

	public static class Input
	{
		static bool pressed, wasPressed, nextPressed;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		static Vector3 nextPointer;

		public static bool multiTouchEnabled = true;
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Always empty in this stub, where Unity gives the characters typed during the frame.
		/// </summary>
		public static string inputString { get { return ""; } }
		public static bool anyKey { get { return pressed || keys.Count > 0; } }
		public static bool anyKeyDown { get { return GetMouseButtonDown(0) || keys.Overlaps(Pressed()); } }

		/// <summary>
		/// Only button 0 exists here; Unity also reports the right and middle buttons as 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
		public static bool GetMouseButton(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keys.Contains(key) && lastKeys.Contains(key); }

		static HashSet<KeyCode> Pressed()
		{
			HashSet<KeyCode> down = new HashSet<KeyCode>(keys);
			down.ExceptWith(lastKeys);
			return down;
		}

		internal static void Set(Vector3 pointer, bool press, params KeyCode[] held)
		{
			nextPointer = pointer;
			nextPressed = press;
			nextKeys = new HashSet<KeyCode>(held);
		}

		internal static void NextFrame()
		{
			wasPressed = pressed;
			pressed = nextPressed;
			lastKeys = keys;
			keys = nextKeys;
			mousePosition = nextPointer;
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;

		/// <summary>
		/// The fullscreen argument is ignored in this stub; Unity also sets full-screen mode from
		/// it.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
		}
	}

	public enum RuntimePlatform
	{
		LinuxPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
		/// <summary>
		/// A folder under the system temp path, where Unity gives a data folder chosen for each
		/// platform.
		/// </summary>
		public static string persistentDataPath { get; internal set; } = Path.Combine(Path.GetTempPath(), "unity-player-data");
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		// The scene changes at the end of the frame.
		public static void LoadLevel(int index) { Host.RequestScene(index); }
		public static void LoadLevel(string name) { Host.RequestScene(name); }

		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Resources
	{
		// An AudioClip from path.wav, or an asset such as an atlas from path.json of its fields; null where there is none.
		public static Object Load(string path, Type type)
		{
			// Reads loose files beside the program, a wav for clips and JSON for other types,
			// where Unity loads assets built from Resources folders; a clip here gets only its
			// length and no samples.
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path) + (type == typeof(AudioClip) ? ".wav" : ".json");
			if (!File.Exists(file)) return null;
			Object asset;
			if (type == typeof(AudioClip))
			{
				byte[] wav = File.ReadAllBytes(file);
				// The byte rate is at offset 28 and the data chunk's size at 40 in a plain PCM header.
				asset = new AudioClip { length = BitConverter.ToInt32(wav, 40) / (float)BitConverter.ToInt32(wav, 28) };
			}
			else
			{
				asset = (Object)System.Text.Json.JsonSerializer.Deserialize(File.ReadAllText(file), type, new System.Text.Json.JsonSerializerOptions { IncludeFields = true });
			}
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}

	// Fetches a URL at once in its constructor: http and https with a short time-out, file:// from disk.
	public class WWW
	{
		static System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(3) };

		byte[] bytes;

		/// <summary>
		/// Always true, since the constructor blocks until the fetch ends; Unity's WWW downloads in
		/// the background and reports false until it is done.
		/// </summary>
		public bool isDone { get { return true; } }
		public string error { get; private set; }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return bytes == null ? null : Texture2D.Decode(bytes); } }

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("file://")) bytes = File.ReadAllBytes(url.Substring("file://".Length));
				else bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}
}

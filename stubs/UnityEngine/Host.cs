// Stand-in for the Unity engine's player loop and its static services: Host runs the frames that
// a program asks for (Unity's part), and Time, Application, Input, Resources, PlayerPrefs, Debug
// and Random stand in for Unity's classes of those names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
	/// <summary>
	/// The player loop. A program sets SceneBuilder, calls LoadScene and then Frame for each frame.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// Builds the named scene's objects; messages wait until it returns, as in a scene load.
		/// </summary>
		public static Action<string> SceneBuilder;
		public static bool QuitRequested;
		public static int FrameCount;

		/// <summary>
		/// What the gizmo calls of the last frame drew.
		/// </summary>
		public static readonly List<string> Gizmos = new List<string>();

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<(Object obj, float at)> timedDestroys = new List<(Object, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Component> startQueue = new List<Component>();
		static readonly Dictionary<string, List<Component>> receivers = new Dictionary<string, List<Component>>();
		static readonly string[] frameMessages = { "FixedUpdate", "Update", "LateUpdate", "OnDrawGizmos", "OnDrawGizmosSelected" };
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<Component> pending;
		static string pendingLoad;
		static float fixedAccumulator;
		static float frameTime;

		public static IReadOnlyList<GameObject> Roots { get { return roots; } }

		/// <summary>
		/// Turns a GameObject built by the program into an asset (a prefab): out of the scene, never
		/// sent messages, only copied by Instantiate.
		/// </summary>
		public static GameObject Asset(GameObject go)
		{
			roots.Remove(go);
			go.asset = true;
			return go;
		}

		public static void LoadScene(string name)
		{
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.persistent)
					DestroyNow(root);
			}
			FlushDestroys();
			pending = new List<Component>();
			try
			{
				SceneBuilder(name);
			}
			finally
			{
				List<Component> woken = pending;
				pending = null;
				foreach (Component c in woken)
				{
					if (!c.destroyed && c.go.InScene && c.go.activeInHierarchy)
						Enable(c);
				}
			}
		}

		internal static void RequestLoad(string name) { pendingLoad = name; }

		/// <summary>
		/// One frame of deltaTime seconds: fixed steps with physics, Update, coroutines,
		/// LateUpdate, gizmos, then the frame's destroys and a requested scene load.
		/// </summary>
		public static void Frame(float deltaTime)
		{
			FrameCount++;
			Time.unscaledDeltaTime = deltaTime;
			float scaled = deltaTime * Time.timeScale;
			RunStarts();
			fixedAccumulator += scaled;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.time = Time.fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics.Step();
				RunStarts();
			}
			Time.time = frameTime += scaled;
			Time.deltaTime = scaled;
			RunStarts();
			Broadcast("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && co.lastFrame != FrameCount && Time.time >= co.waitUntil)
					Step(co);
			}
			coroutines.RemoveAll(co => co.done);
			Broadcast("LateUpdate");
			Gizmos.Clear();
			Broadcast("OnDrawGizmos");
			Broadcast("OnDrawGizmosSelected");
			FlushDestroys();
			Input.EndFrame();
			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadScene(name);
			}
		}

		internal static void Step(Coroutine co)
		{
			co.lastFrame = FrameCount;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				return;
			}
			co.waitUntil = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
		}

		static void RunStarts()
		{
			foreach (Component c in startQueue.ToArray())
			{
				if (c.destroyed)
				{
					startQueue.Remove(c);
				}
				else if (c.IsEnabled && c.go.activeInHierarchy)
				{
					startQueue.Remove(c);
					c.started = true;
					Call(c, "Start", null);
				}
			}
		}

		static void Broadcast(string message)
		{
			if (!receivers.TryGetValue(message, out List<Component> list))
				return;
			list.RemoveAll(c => c.destroyed);
			foreach (Component c in list.ToArray())
			{
				if (c.started && !c.destroyed && c.IsEnabled && c.go.activeInHierarchy)
					Call(c, message, null);
			}
		}

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			}
			methods[(type, name)] = found;
			return found;
		}

		/// <summary>
		/// Calls a Unity message; an exception is printed with its stack trace and play goes on.
		/// </summary>
		internal static bool Call(Component c, string message, object arg)
		{
			MethodInfo m = Method(c.GetType(), message);
			if (m == null)
				return false;
			try
			{
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static bool Send(GameObject go, string message, object arg)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!c.destroyed)
					any |= Call(c, message, arg);
			}
			return any;
		}

		internal static void AddRoot(GameObject go) { roots.Add(go); }

		internal static void Added(Component c, bool wake = true)
		{
			if (pending != null)
				pending.Add(c);
			else if (wake && c.go.InScene && c.go.activeInHierarchy)
				Enable(c);
		}

		static void Enable(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				foreach (string message in frameMessages)
				{
					if (Method(c.GetType(), message) != null)
					{
						if (!receivers.ContainsKey(message))
							receivers[message] = new List<Component>();
						receivers[message].Add(c);
					}
				}
				if (c is Collider col)
					Physics.colliders.Add(col);
				Call(c, "Awake", null);
			}
			if (c.destroyed || !c.IsEnabled || !c.go.activeInHierarchy)
				return;
			Call(c, "OnEnable", null);
			if (!c.started && !startQueue.Contains(c))
				startQueue.Add(c);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (pending != null || !b.go.InScene || !b.go.activeInHierarchy)
				return;
			if (b.enabled)
				Enable(b);
			else if (b.awoken)
				Call(b, "OnDisable", null);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (pending != null || !go.InScene || go.activeInHierarchy == was)
				return;
			if (was)
				Deactivate(go);
			else
				Activate(go);
		}

		static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!c.destroyed && go.activeInHierarchy)
					Enable(c);
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf && go.activeInHierarchy)
					Activate(child.gameObject);
			}
		}

		static void Deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (c.awoken && !c.destroyed && c.IsEnabled)
					Call(c, "OnDisable", null);
			}
			foreach (Coroutine co in coroutines)
			{
				if (co.owner.go == go)
					co.done = true;
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
					Deactivate(child.gameObject);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject go)
			{
				if (go.InScene && go.activeInHierarchy)
					Deactivate(go);
				DestroyTree(go);
				Transform parent = go.transform.parentTransform;
				if (!ReferenceEquals(parent, null))
					parent.children.Remove(go.transform);
				roots.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c.awoken && c.IsEnabled && c.go.activeInHierarchy)
					Call(c, "OnDisable", null);
				if (c.awoken)
					Call(c, "OnDestroy", null);
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components)
			{
				if (c.awoken)
					Call(c, "OnDestroy", null);
				c.destroyed = true;
			}
			go.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.gameObject);
		}

		static void FlushDestroys()
		{
			foreach ((Object obj, float at) in timedDestroys.ToArray())
			{
				if (Time.time >= at)
				{
					timedDestroys.Remove((obj, at));
					destroyQueue.Add(obj);
				}
			}
			while (destroyQueue.Count > 0)
			{
				Object obj = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(obj);
			}
		}
	}

	public static class Time
	{
		public static float time;
		public static float fixedTime;
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
	}

	public static class Application
	{
		/// <summary>
		/// The save folder: the environment variable UNITY_PERSISTENT_DATA_PATH, else a folder
		/// under the user's local application data.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-save");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		/// <summary>
		/// Loads the scene at the end of this frame, as Unity does.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Host.RequestLoad(name);
		}

		public static void Quit()
		{
			Host.QuitRequested = true;
		}
	}

	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public enum KeyCode { Escape = 27, A = 97 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] frameTouches = new Touch[0];
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static Touch[] touches { get { return frameTouches; } }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		/// <summary>
		/// The host feeds this frame's touches.
		/// </summary>
		public static void SetTouches(params Touch[] t) { frameTouches = t; }

		/// <summary>
		/// The host presses a key for this frame.
		/// </summary>
		public static void PressKey(KeyCode key) { keysDown.Add(key); }

		internal static void EndFrame()
		{
			frameTouches = new Touch[0];
			keysDown.Clear();
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();

		/// <summary>
		/// The host registers a prefab under its Resources path.
		/// </summary>
		public static void Add(string path, GameObject prefab)
		{
			registry[path] = Host.Asset(prefab);
		}

		/// <summary>
		/// A registered prefab, or for a ScriptableObject type the JSON file Resources/path.json
		/// beside the program.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			if (registry.TryGetValue(path, out Object found))
				return found as T;
			if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
				return null;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file))
				return null;
			var options = new JsonSerializerOptions { IncludeFields = true };
			options.Converters.Add(new SpriteConverter());
			var asset = JsonSerializer.Deserialize<T>(File.ReadAllText(file), options);
			asset.name = path;
			registry[path] = asset;
			return asset;
		}

		/// <summary>
		/// An asset's sprite is written by name; it loads as a blank placeholder of that name.
		/// </summary>
		sealed class SpriteConverter : JsonConverter<Sprite>
		{
			public override Sprite Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				Sprite s = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
				s.name = reader.GetString();
				return s;
			}

			public override void Write(Utf8JsonWriter writer, Sprite value, JsonSerializerOptions options)
			{
				writer.WriteStringValue(value.name);
			}
		}
	}

	/// <summary>
	/// Kept as JSON in playerprefs.json in the save folder, written at each change.
	/// </summary>
	public static class PlayerPrefs
	{
		static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		public static void SetString(string key, string value)
		{
			var prefs = System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
			prefs[key] = value;
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }

		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }

		public static void LogError(object message) { Console.WriteLine("Error: " + message); }

		public static void LogException(Exception e) { Console.WriteLine(e); }
	}

	/// <summary>
	/// Seeded from the environment variable UNITY_RANDOM_SEED when it is set, so a run can be
	/// repeated.
	/// </summary>
	public static class Random
	{
		static System.Random rng = Seeded();

		static System.Random Seeded()
		{
			string seed = Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED");
			return string.IsNullOrEmpty(seed) ? new System.Random() : new System.Random(int.Parse(seed));
		}

		/// <summary>
		/// The host starts the sequence again from a seed.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }

		/// <summary>
		/// The upper bound is exclusive.
		/// </summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		/// <summary>
		/// Both bounds are inclusive.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}
}

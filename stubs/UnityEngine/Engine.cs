// Stand-in of the Unity engine (not Unity itself): the frame loop, time, input, settings and the application,
// with the host's side of them (class Engine), which the example drives in place of the Unity player.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double at;
			public int frame;
		}

		// Builders of the scenes, by name; Application.LoadLevel runs one at the next frame.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string prefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
		public static bool editor, quit;
		// The device's screen in pixels.
		public static int width = 1280, height = 800;

		// The host's input for the next frame: the pointer on the screen in pixels (top-left origin), whether a
		// finger or the mouse button is down, the touches, the GUI event, the typed text and the Escape key.
		public static Vector2 pointer;
		public static bool held, escape;
		public static Touch[] touches = new Touch[0];
		public static EventType? guiEvent;
		public static string typed = "";

		// What the last Repaint pass drew.
		public static readonly List<string> screen = new List<string>();

		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> destroying = new List<GameObject>();
		internal static string level;
		internal static double time;
		internal static float timeScale = 1, deltaTime;
		static int frame;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static IEnumerable<GameObject> Objects => scene.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

		// A fresh start of the game: an empty world, time at 0, the saved settings read again.
		public static void Reset()
		{
			Clear();
			destroying.Clear();
			level = null;
			time = frame = 0;
			timeScale = 1;
			quit = false;
			screen.Clear();
			PlayerPrefs.Load();
		}

		// Keeps a built object out of the scene, as a prefab that Instantiate copies.
		public static void MakePrefab(GameObject prefab) => scene.Remove(prefab);

		// Hands a message (OnTriggerEnter, OnCollisionEnter) to the scripts of one object.
		public static void Send(GameObject target, string message, object argument)
		{
			foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
				Call(script, message, argument);
		}

		// One frame; contact, if given, is delivered after the physics step, as the engine's own contacts are.
		public static void Frame(Action contact = null)
		{
			if (level != null)
			{
				Clear();
				Application.loadedLevelName = level;
				level = null;
				scenes[Application.loadedLevelName]();
			}
			frame++;
			deltaTime = 0.02f * timeScale;
			time += deltaTime;
			for (var fresh = Scripts(false); fresh.Count > 0; fresh = Scripts(false))
				foreach (var script in fresh)
				{
					script.started = true;
					Call(script, "Start");
				}
			if (timeScale > 0)
			{
				foreach (var script in Scripts(true))
					Call(script, "FixedUpdate");
				foreach (var body in Objects.SelectMany(g => g.components.OfType<Rigidbody>()))
					body.Move();
			}
			contact?.Invoke();
			foreach (var script in Scripts(true))
				Call(script, "Update");
			Resume();
			var passes = new List<EventType> { EventType.Layout };
			if (guiEvent is EventType e)
				passes.Add(e);
			passes.Add(EventType.Repaint);
			foreach (var pass in passes)
			{
				Event.current.type = pass;
				if (pass == EventType.Repaint)
					screen.Clear();
				foreach (var script in Scripts(true))
				{
					GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));
					Call(script, "OnGUI");
				}
			}
			foreach (var g in destroying)
				Destroyed(g);
			destroying.Clear();
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
		{
			var routine = new Routine { owner = owner, steps = steps };
			if (Advance(routine))
				routines.Add(routine);
		}

		internal static void Later(MonoBehaviour owner, string method, float seconds) => invokes.Add((owner, method, time + seconds));

		static void Clear()
		{
			foreach (var g in scene)
				g.destroyed = true;
			scene.Clear();
			routines.Clear();
			invokes.Clear();
		}

		static void Destroyed(GameObject g)
		{
			g.destroyed = true;
			scene.Remove(g);
			foreach (var child in scene.Where(c => ReferenceEquals(c.transform.parent, g.transform)).ToList())
				Destroyed(child);
		}

		static List<MonoBehaviour> Scripts(bool started) =>
			Objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(s => s.started == started).ToList();

		static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out var method))
			{
				for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				methods[(type, name)] = method;
			}
			return method;
		}

		// A message found by name, of any visibility; one that returns IEnumerator runs as a coroutine.
		// Scripts of inactive or destroyed objects get none. A script's error is printed and the frame goes on.
		static void Call(MonoBehaviour script, string name, params object[] arguments)
		{
			var method = Method(script.GetType(), name);
			if (method == null || script.gameObject.destroyed || !script.gameObject.activeInHierarchy)
				return;
			try
			{
				if (method.Invoke(script, method.GetParameters().Length == 0 ? null : arguments) is IEnumerator steps)
					StartRoutine(script, steps);
			}
			catch (TargetInvocationException error)
			{
				Console.Error.WriteLine(error.InnerException);
			}
		}

		static bool Advance(Routine routine)
		{
			try
			{
				if (!routine.steps.MoveNext())
					return false;
			}
			catch (Exception error)
			{
				Console.Error.WriteLine(error);
				return false;
			}
			routine.frame = frame;
			routine.at = routine.steps.Current is WaitForSeconds wait ? time + wait.seconds : -1;
			return true;
		}

		// Coroutines and Invokes that are due: a yielded null at the next frame, a wait once scaled time has gone on.
		static void Resume()
		{
			foreach (var routine in routines.ToList())
			{
				var g = routine.owner.gameObject;
				bool due = routine.at < 0 ? frame > routine.frame : time + 1e-4 >= routine.at;
				if (g.destroyed || !g.activeInHierarchy || due && !Advance(routine))
					routines.Remove(routine);
			}
			foreach (var call in invokes.Where(i => time + 1e-4 >= i.at).ToList())
			{
				invokes.Remove(call);
				if (!call.owner.gameObject.destroyed)
					Method(call.owner.GetType(), call.method).Invoke(call.owner, null);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime => Engine.deltaTime;

		public static float time => (float)Engine.time;

		public static float timeScale
		{
			get => Engine.timeScale;
			set => Engine.timeScale = value;
		}
	}

	public enum KeyCode
	{
		Escape
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended
	}

	// Positions count y up from the bottom of the screen.
	public struct Touch
	{
		public Vector2 position { get; set; }

		public Vector2 deltaPosition { get; set; }

		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Engine.escape;

		public static bool GetMouseButton(int button) => button == 0 && Engine.held;

		public static int touchCount => Engine.touches.Length;

		public static Touch GetTouch(int index) => Engine.touches[index];

		public static Touch[] touches => Engine.touches;
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }

		public static bool isEditor => Engine.editor;

		public static void LoadLevel(string name) => Engine.level = name;

		public static void OpenURL(string url) => Console.WriteLine("open url: " + url);

		public static void Quit() => Engine.quit = true;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	// Kept in a file (Engine.prefsFile), so that a second start of the game sees them.
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store store = new Store();

		internal static void Load() =>
			store = File.Exists(Engine.prefsFile) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(Engine.prefsFile)) : new Store();

		static void Save() => File.WriteAllText(Engine.prefsFile, JsonSerializer.Serialize(store));

		public static int GetInt(string key) => store.ints.GetValueOrDefault(key);

		public static string GetString(string key) => store.strings.GetValueOrDefault(key, "");

		public static void SetInt(string key, int value)
		{
			store.ints[key] = value;
			Save();
		}

		public static void SetString(string key, string value)
		{
			store.strings[key] = value;
			Save();
		}
	}

	public static class Resources
	{
		// The image Resources/<path>.png shipped beside the build, with its size read from the PNG header.
		public static Object Load(string path)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file))
				return null;
			var png = File.ReadAllBytes(file);
			return new Texture2D
			{
				name = Path.GetFileName(path),
				width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)),
				height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))
			};
		}
	}
}

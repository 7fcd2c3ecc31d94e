// The host's part, played here in place of the Unity player: it builds the scenes main_menu and play (the scene
// files are not written), runs the engine stand-in's frames, turns the lines of standard input into fingers,
// keys and contacts, and prints what the game draws. `--editor` runs it as the editor: a finger is the mouse alone.
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Has to stay equal to the 0.02 s that Engine.Frame adds to time at time scale 1, or lengths
	/// given in seconds stop matching game time.
	/// </summary>
	const float FrameTime = 0.02f;
	/// <summary>
	/// Add hands these names, in order, to the items of a script array field called flags, so such
	/// an array may hold at most ten items.
	/// </summary>
	static readonly string[] Countries = { "aus", "bel", "bra", "chi", "eng", "ger", "ire", "sco", "thi", "wal" };

	public static void Main(string[] args)
	{
		Start(args.Contains("--editor"));
		// The loop ends at the end of input or once Application.Quit has set Engine.quit, so lines
		// after the game quits are not read.
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
			Run(line);
	}

	/// <summary>
	/// Reset empties the world and rereads the saved settings before anything else. The editor flag
	/// is set before the first frame so that no touches are made in editor mode.
	/// </summary>
	public static void Start(bool editor)
	{
		Engine.Reset();
		Engine.editor = editor;
		Engine.scenes["main_menu"] = MainMenu;
		Engine.scenes["play"] = Play;
		Application.LoadLevel("main_menu");
		// LoadLevel only records the name, so this first frame is what builds main_menu and runs
		// its Start methods.
		Frame(null, default, default, false, null);
	}

	// One line: tap, press, drag, type, key escape, wait, trigger, collide or screen; `#` starts a comment.
	public static void Run(string line)
	{
		// The cut comes before quotes are read, so a # inside quotes also ends the line.
		line = line.Split('#')[0].Trim();
		// A quoted run becomes one word without its quotes: trigger "Cue Stick" manna gives
		// trigger, Cue Stick and manna.
		var words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
		// Invariant culture makes 1.5 parse the same on any machine; a missing or non-numeric word
		// throws, and nothing here catches it.
		float N(int i) => float.Parse(words[i], System.Globalization.CultureInfo.InvariantCulture);
		switch (words.FirstOrDefault())
		{
			case "tap":
				// Zero seconds gives no moving frames, so a tap is a Began frame followed by an
				// Ended frame at the same point.
				Finger(new Vector2(N(1), N(2)), new Vector2(N(1), N(2)), 0, TouchPhase.Stationary);
				break;
			case "press":
				// For example, press 100 200 1 holds the finger for 50 Stationary frames between
				// going down and lifting.
				Finger(new Vector2(N(1), N(2)), new Vector2(N(1), N(2)), N(3), TouchPhase.Stationary);
				break;
			case "drag":
				Finger(new Vector2(N(1), N(2)), new Vector2(N(3), N(4)), N(5), TouchPhase.Moved);
				break;
			case "type":
				// The text is taken from the raw line, so quotes stay in it. It lasts for this one
				// frame, whose KeyDown pass lets TextField append it.
				Engine.typed = line.Substring(4).Trim();
				Frame(null, Engine.pointer, default, false, EventType.KeyDown);
				break;
			// A key line with any other name falls to the default case and is reported as unknown.
			case "key" when words[1] == "escape":
				Engine.escape = true;
				Frame(null, Engine.pointer, default, false, EventType.KeyDown);
				break;
			case "wait":
				// For example, wait 1 runs 50 frames. The loop stops early if the game quits.
				for (int i = Frames(N(1)); i > 0 && !Engine.quit; i--)
					Frame(null, Engine.pointer, default, false, null);
				break;
			case "trigger":
				Contact(words, (a, b) => Engine.Send(a, "OnTriggerEnter", b.GetComponent<Collider>()));
				break;
			case "collide":
				Contact(words, (a, b) => Engine.Send(a, "OnCollisionEnter", new Collision(b)));
				break;
			case "screen":
				Print();
				break;
			// FirstOrDefault gives null when the line is empty or holds only a comment.
			case null:
				break;
			default:
				Console.WriteLine("unknown line: " + line);
				break;
		}
	}

	/// <summary>
	/// MathF.Round rounds halves to even; 1 second gives 50 frames.
	/// </summary>
	static int Frames(float seconds) => (int)MathF.Round(seconds / FrameTime);

	// A finger put down at from, held or moving evenly to to over the given seconds, then lifted.
	static void Finger(Vector2 from, Vector2 to, float seconds, TouchPhase moving)
	{
		Frame(TouchPhase.Began, from, default, true, EventType.MouseDown);
		int n = Frames(seconds);
		for (int i = 1; i <= n && !Engine.quit; i++)
		{
			// Frame i lies i/n of the way along, so the last moving frame lands exactly on to.
			// When n is 0 the loop does not run, so nothing divides by zero.
			var at = new Vector2(from.x + (to.x - from.x) * i / n, from.y + (to.y - from.y) * i / n);
			// Engine.pointer still holds the last frame's point here. The y difference is turned
			// around because the pointer counts down from the top and touches count up: moving
			// from y 200 to 190 gives a delta y of +10.
			Frame(moving, at, new Vector2(at.x - Engine.pointer.x, Engine.pointer.y - at.y), true, null);
		}
		// No Ended frame follows if the game quit partway through the gesture.
		if (!Engine.quit)
			Frame(TouchPhase.Ended, to, default, false, EventType.MouseUp);
	}

	static void Frame(TouchPhase? phase, Vector2 at, Vector2 delta, bool held, EventType? guiEvent, Action contact = null)
	{
		Engine.pointer = at;
		Engine.held = held;
		Engine.guiEvent = guiEvent;
		// In editor mode no touch is made, and scripts see only the pointer and the held button.
		// The touch flips y: pointer y 100 on the 800-pixel screen becomes 700.
		Engine.touches = phase is TouchPhase p && !Engine.editor
			? new[] { new Touch { position = new Vector2(at.x, Screen.height - at.y), deltaPosition = delta, phase = p } }
			: new Touch[0];
		Engine.Frame(contact);
		// Escape and typed text are cleared after the frame, so each lasts exactly one frame.
		Engine.escape = false;
		Engine.typed = "";
	}

	static void Contact(string[] words, Action<GameObject, GameObject> deliver)
	{
		// Find returns the first active object with that name, so of the six objects named pocket
		// only the first can be reached this way.
		GameObject a = GameObject.Find(words[1]), b = GameObject.Find(words[2]);
		if (a == null || b == null)
			Console.WriteLine("no such object: " + (a == null ? words[1] : words[2]));
		else
			Frame(null, Engine.pointer, default, false, null, () => deliver(a, b));
	}

	static void Print()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		foreach (var item in Engine.screen)
			Console.WriteLine("  " + item);
		foreach (var g in Engine.Objects)
		{
			var shows = new List<string>();
			if (g.rigidbody is Rigidbody body)
				shows.Add("velocity " + body.velocity + (body.constraints == RigidbodyConstraints.FreezeAll ? ", frozen" : ""));
			if (g.GetComponent<Camera>() is Camera)
				shows.Add("angles " + g.transform.eulerAngles);
			if (g.GetComponent<Animation>() is Animation animation)
				shows.Add("clip " + animation.playing);
			// LineRenderer is tested first because it is also a Renderer and would otherwise match
			// the plain case.
			if (g.GetComponent<Renderer>() is LineRenderer line)
				shows.Add("points " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(line.GetPosition)));
			else if (g.GetComponent<Renderer>() is Renderer renderer)
				shows.Add($"_MainTex offset {Pair(renderer.material.GetTextureOffset("_MainTex"))} scale {Pair(renderer.material.GetTextureScale("_MainTex"))}");
			// Objects with none of the shown parts are left out.
			if (shows.Count > 0)
				Console.WriteLine($"  3d {g.name} {g.transform.position} {string.Join(", ", shows)}");
		}
	}

	static string Pair(Vector2 v) => string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###})", v.x, v.y);

	static GameObject Make(string name, float x, float y, float z)
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	// Adds a component; a script gets a blank asset named after each of its public Texture, GUIStyle and
	// AudioClip fields (array items name_i; the flags by country).
	static T Add<T>(GameObject g) where T : Component, new()
	{
		var c = g.AddComponent<T>();
		// Only scripts are filled; built-in components get no assets.
		foreach (var field in c is MonoBehaviour ? typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance) : new FieldInfo[0])
		{
			// An array gets assets only when the script has already made it and its element type
			// is one that Blank handles. A field x of length 3 gets x_0, x_1 and x_2.
			if (field.FieldType.IsArray && field.GetValue(c) is Array items && Blank(field.FieldType.GetElementType(), "") != null)
				for (int i = 0; i < items.Length; i++)
					items.SetValue(Blank(field.FieldType.GetElementType(), field.Name == "flags" ? Countries[i] : field.Name + "_" + i), i);
			else if (Blank(field.FieldType, field.Name) is object asset)
				field.SetValue(c, asset);
		}
		return c;
	}

	/// <summary>
	/// Types must match exactly: a Texture field gets a Texture2D, a Texture2D field gets nothing,
	/// and any other type gives null, which tells Add to skip the field.
	/// </summary>
	static object Blank(Type type, string name) =>
		type == typeof(GUIStyle) ? new GUIStyle { name = name }
		: type == typeof(AudioClip) ? new AudioClip { name = name }
		: type == typeof(Texture) ? new Texture2D { name = name }
		: null;

	static GameObject Camera(string name)
	{
		var g = Make(name, 0, 0, 0);
		// The tag is what lets Camera.main find this camera; the top camera has no tag.
		g.tag = "MainCamera";
		Add<Camera>(g);
		Add<AudioSource>(g);
		return g;
	}

	static void MainMenu()
	{
		Add<main_menu>(Camera("Main Camera"));
		Add<Global>(Make("Global", 0, 0, 0));
	}

	static GameObject Ball(string name, float x, float z)
	{
		var g = Make(name, x, 20, z);
		Add<Rigidbody>(g).drag = 5;
		Add<SphereCollider>(g).radius = 1;
		Add<AudioSource>(g);
		return g;
	}

	// The table: x -20 to 53 and z -35 to -1 inside the cushions, pockets at its corners and the middles of its
	// long sides, the cue ball's prefab at x 44, the rack from x 0 toward -x, balls at height 20.
	static void Play()
	{
		var main = Camera("Main Camera");
		var top = Make("Top Camera", 16.5f, 100, -18);
		// Pitch 90 points the top camera straight down at the middle of the table.
		top.transform.eulerAngles = new Vector3(90, 270, 0);
		Add<Camera>(top);
		var cue = Make("Cue Stick", 0, 20.8f, 0);
		Add<Rigidbody>(cue);
		Add<BoxCollider>(cue).isTrigger = true;
		var laser = Add<LineRenderer>(Make("laser", 0, 0, 0));
		var manna = Ball("manna", 44, -18);
		Add<ball>(manna);
		Add<restrict>(manna);
		// Removed from the scene, manna never runs Start and exists only as the source that
		// Instantiate copies.
		Engine.MakePrefab(manna);
		var balls = Make("balls", 0, 20, -18);
		float[][] rack = { new[] { 0f, -18 }, new[] { -1.75f, -19 }, new[] { -1.75f, -17 }, new[] { -3.5f, -20 }, new[] { -3.5f, -16 },
			new[] { -5.25f, -19 }, new[] { -5.25f, -17 }, new[] { -7f, -18 }, new[] { -3.5f, -18 } };
		for (int i = 0; i < 9; i++)
		{
			var b = Ball("ball_" + (i + 1), rack[i][0], rack[i][1]);
			Add<restrict>(b);
			// Parented under balls, so the childCount of balls counts the racked balls that
			// remain.
			b.transform.parent = balls.transform;
		}
		// Each pocket sits half a unit outside the cushion lines, at the corners and in the middle
		// of each long side.
		foreach (var (x, z) in new[] { (-20.5f, -35.5f), (16.5f, -36.5f), (53.5f, -35.5f), (-20.5f, -0.5f), (16.5f, 0.5f), (53.5f, -0.5f) })
		{
			var pocket = Make("pocket", x, 20, z);
			var hole = Add<SphereCollider>(pocket);
			hole.radius = 2;
			hole.isTrigger = true;
			Add<AudioSource>(pocket);
			Add<packat>(pocket);
		}
		// Each long side is two cushions split at its middle pocket; every cushion is 4 units
		// high.
		foreach (var (name, x, z, sx, sz) in new[] { ("b1", 54f, -18f, 2f, 30f), ("b2", 34.5f, 0f, 33f, 2f), ("b3", -1.5f, 0f, 33f, 2f),
			("b4", -21f, -18f, 2f, 30f), ("b5", -1.5f, -36f, 33f, 2f), ("b6", 34.5f, -36f, 33f, 2f) })
			Add<BoxCollider>(Make(name, x, 20, z)).size = new Vector3(sx, 4, sz);
		foreach (var x in new[] { 0f, 33f })
		{
			var audience = Make("audience", x, 30, -60);
			Add<Animation>(audience);
			Add<portaudi>(audience);
		}
		var sprite = Make("sprite", 16.5f, 40, -70);
		Add<Renderer>(sprite);
		Add<SpriteTexture>(sprite);
		// These fields are set before the Controller starts, because Play runs inside a frame
		// before that frame calls the new scripts' Start methods.
		var controller = Add<Controller>(main);
		controller.ball_pre = manna;
		controller.danda = cue;
		controller.top_cam = top;
		controller.balluu = balls;
		controller.lr = laser;
		controller.bounce = new PhysicMaterial();
	}
}

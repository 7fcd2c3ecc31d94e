// Stand-in of the Unity engine (not Unity itself): the immediate GUI on a 1280 x 800 canvas, cameras, renderers,
// animations and sound. Nothing is drawn or heard: what the game draws is kept as the frame's screen, and
// sounds are printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown,
		MouseUp,
		KeyDown,
		Repaint,
		Layout
	}

	public class Event
	{
		public static Event current { get; } = new Event();

		public EventType type { get; internal set; }
	}

	public enum TextAnchor
	{
		UpperLeft,
		MiddleCenter
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
	}

	public class GUIStyle
	{
		public string name { get; set; }

		public GUIStyleState normal { get; } = new GUIStyleState();

		public GUIStyleState hover { get; } = new GUIStyleState();

		public GUIStyleState active { get; } = new GUIStyleState();

		public TextAnchor alignment { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; set; }

		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
	}

	public static class Screen
	{
		public static int width => Engine.width;

		public static int height => Engine.height;
	}

	public static class GUI
	{
		public static Matrix4x4 matrix { get; set; }

		// The pointer mapped into the canvas through the inverse of the matrix.
		static bool Inside(Rect r) =>
			r.Contains(new Vector2((Engine.pointer.x - matrix.move.x) / matrix.scale.x, (Engine.pointer.y - matrix.move.y) / matrix.scale.y));

		static void Keep(string item, Rect r)
		{
			if (Event.current.type == EventType.Repaint)
				Engine.screen.Add(item + " " + r);
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Keep("button " + style.name, position);
			return Event.current.type == EventType.MouseUp && Inside(position);
		}

		public static bool RepeatButton(Rect position, string text, GUIStyle style)
		{
			Keep("button " + style.name, position);
			return Engine.held && Inside(position);
		}

		/// <summary>
		/// Every text field takes the typed text on a KeyDown pass, even without keyboard focus. In
		/// Unity, only the focused field takes keys.
		/// </summary>
		public static string TextField(Rect position, string text, GUIStyle style)
		{
			Keep("textfield \"" + text + "\"", position);
			return Event.current.type == EventType.KeyDown ? text + Engine.typed : text;
		}

		public static void DrawTexture(Rect position, Texture image) => Keep("texture " + image.name, position);

		public static void Label(Rect position, string text, GUIStyle style) => Keep("label \"" + text + "\"", position);
	}

	public class Camera : Component
	{
		public static Camera main =>
			Engine.Objects.FirstOrDefault(g => g.tag == "MainCamera")?.GetComponent<Camera>();
	}

	public class Material
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;

		public void SetTextureScale(string name, Vector2 scale) => scales[name] = scale;

		public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);

		public Vector2 GetTextureScale(string name) => scales.GetValueOrDefault(name);
	}

	public class Renderer : Component
	{
		public Material material { get; } = new Material();
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];

		public int positionCount => points.Length;

		public void SetVertexCount(int count) => Array.Resize(ref points, count);

		public void SetPosition(int index, Vector3 position) => points[index] = position;

		public Vector3 GetPosition(int index) => points[index];
	}

	public enum PlayMode
	{
		StopAll
	}

	public class Animation : Component
	{
		// The clip now playing, for the host to show.
		public string playing { get; private set; }

		/// <summary>
		/// Always reports success and ignores the mode. Unity returns false when no clip of that
		/// name exists.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			playing = animation;
			return true;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public void Play() => Console.WriteLine("music: " + clip.name);

		public void Stop() => Console.WriteLine("music: stopped");

		public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
	}
}

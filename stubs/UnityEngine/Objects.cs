// Stand-in of the Unity engine (not Unity itself): objects, components, scripts and transforms, as src/ calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		internal virtual bool Gone => false;

		// A destroyed object compares equal to null, as the scripts' "ball3 != null" tests expect.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.Gone, bNull = b is null || b.Gone;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => base.Equals(other);

		public override int GetHashCode() => base.GetHashCode();

		// Takes effect at the end of the frame; until then the object and its name stay readable.
		public static void Destroy(Object obj)
		{
			// Only whole objects are queued; destroying a component does nothing here. Unity
			// removes the component.
			if (obj is GameObject g)
				Engine.destroying.Add(g);
		}

		public static Object Instantiate(Object original)
		{
			// Children are not copied, and each component is a shallow memberwise copy. Unity
			// copies the whole hierarchy, with deep copies of its components.
			var from = (GameObject)original;
			var copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
			copy.components.Clear();
			foreach (var c in from.components)
			{
				var k = c.Copy();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		internal override bool Gone => destroyed;

		public string tag { get; set; } = "Untagged";

		internal bool activeSelf = true;

		internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public Transform transform => (Transform)components[0];

		public Rigidbody rigidbody => GetComponent<Rigidbody>();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) => activeSelf = value;

		public static GameObject Find(string name) =>
			Engine.scene.FirstOrDefault(g => g.name == name && !g.destroyed && g.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		internal override bool Gone => gameObject.destroyed;

		public Transform transform => gameObject.transform;

		public Rigidbody rigidbody => gameObject.rigidbody;

		public AudioSource audio => GetComponent<AudioSource>();

		public Renderer renderer => GetComponent<Renderer>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal virtual Component Copy() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal override Component Copy()
		{
			var copy = (MonoBehaviour)base.Copy();
			copy.started = false;
			return copy;
		}

		public void StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);

		public void Invoke(string methodName, float time) => Engine.Later(this, methodName, time);

		public static void print(object message) => Console.WriteLine(message);
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	// Unity's convention: y up, degrees; yaw 0 looks along +z, yaw 90 along +x, a positive pitch looks down.
	public class Transform : Component
	{
		List<Transform> children = new List<Transform>();
		Transform up;

		public Vector3 position { get; set; }

		public Vector3 eulerAngles { get; set; }

		public Transform parent
		{
			get => up;
			set
			{
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
			}
		}

		public int childCount => children.Count(c => !c.gameObject.destroyed);

		public Vector3 forward => TransformDirection(Vector3.forward);

		public Vector3 TransformDirection(Vector3 v)
		{
			// Roll, then pitch about x, then yaw about y.
			float r = eulerAngles.z * Mathf.Deg2Rad, p = eulerAngles.x * Mathf.Deg2Rad, y = eulerAngles.y * Mathf.Deg2Rad;
			v = new Vector3(v.x * MathF.Cos(r) - v.y * MathF.Sin(r), v.x * MathF.Sin(r) + v.y * MathF.Cos(r), v.z);
			v = new Vector3(v.x, v.y * MathF.Cos(p) - v.z * MathF.Sin(p), v.y * MathF.Sin(p) + v.z * MathF.Cos(p));
			return new Vector3(v.x * MathF.Cos(y) + v.z * MathF.Sin(y), v.y, -v.x * MathF.Sin(y) + v.z * MathF.Cos(y));
		}

		// Only turns about Vector3.up are asked for.
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			// The axis is ignored and the turn is always about y, while Unity turns about the
			// given axis.
			float a = angle * Mathf.Deg2Rad;
			var d = position - point;
			position = point + new Vector3(d.x * MathF.Cos(a) + d.z * MathF.Sin(a), d.y, -d.x * MathF.Sin(a) + d.z * MathF.Cos(a));
			var e = eulerAngles;
			e.y = ((e.y + angle) % 360 + 360) % 360;
			eulerAngles = e;
		}

		internal override Component Copy()
		{
			var copy = (Transform)base.Copy();
			copy.children = new List<Transform>();
			copy.up = null;
			return copy;
		}
	}
}

// A stand-in for the Unity engine (Unity 4.6-era API), not the engine itself: objects, components and
// the host's side of Unity's player (frame loop, scenes by name, prefabs, input). Only the members that
// the game's scripts, play/ and the tests call. No physics, rendering, sound or animation playback.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public static void Destroy(Object o)
		{
			if (o is Component)
			{
				// The object is marked and its component removed at once here. Unity destroys only
				// after the current Update loop, so there the object can still be reached for the
				// rest of the frame.
				o.destroyed = true;
				((Component)o).gameObject.components.Remove((Component)o);
			}
			else if (o is GameObject)
			{
				GameObject g = (GameObject)o;
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				foreach (Transform child in g.transform.children) Destroy(child.gameObject);
			}
		}

		// Copies a prefab (or any object) into the running scene: its components with their field values, and its children.
		public static Object Instantiate(Object original)
		{
			return Copy((GameObject)original, null);
		}

		static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name);
			copy.layer = original.layer;
			copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components)
				if (!(c is Transform)) copy.Attach((Component)c.MemberwiseClone());
			foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Player.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		public T GetComponent<T>() where T : Component { return (T)components.Find(c => c is T); }

		public T AddComponent<T>() where T : Component, new() { return (T)Attach(new T()); }
		public Component AddComponent(string className)
		{
			return Attach((Component)Activator.CreateInstance(typeof(Object).Assembly.GetType("UnityEngine." + className)));
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public static GameObject Find(string name) { return Player.objects.Find(g => g && g.name == name); }

		// Calls the method on the object's behaviours: the host's way to hand in collisions.
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Call(string methodName, params object[] args)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
		}

		// Runs to the first yield now, then on later frames (WaitForSeconds against Time.time).
		public void StartCoroutine(IEnumerator routine)
		{
			Player.Routine r = new Player.Routine { owner = this, steps = routine };
			if (Player.Step(r)) Player.routines.Add(r);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// The host's side of Unity's player: what Unity does and no script calls.
	public static class Player
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Routine> routines = new List<Routine>();
		internal static string levelToLoad;
		static int frameCount;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float wake;
			public int frame;
		}

		internal static bool Step(Routine r)
		{
			if (r.frame == frameCount || Time.time < r.wake) return true;
			r.frame = frameCount;
			if (!r.steps.MoveNext()) return false;
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.wake = Time.time + (wait == null ? 0 : wait.seconds);
			return true;
		}

		public static void Frame()
		{
			MonoBehaviour[] live = objects.ToArray().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour b in live)
				if (b && !b.awoken) { b.awoken = true; b.Call("Awake"); }
			foreach (MonoBehaviour b in live)
				if (b && !b.started) { b.started = true; b.Call("Start"); }
			foreach (MonoBehaviour b in live)
				if (b) b.Call("Update");
			foreach (Routine r in routines.ToArray())
				if (!r.owner || !Step(r)) routines.Remove(r);
			objects.RemoveAll(g => g.destroyed);
			Input.touches.Clear();
			Input.mouseDown = false;
			Time.time += Time.deltaTime;
			frameCount++;
			if (levelToLoad != null) Load(levelToLoad);
		}

		// Removes every object of the running scene and builds the named one.
		public static void Load(string name)
		{
			levelToLoad = null;
			foreach (GameObject g in objects.ToArray()) Object.Destroy(g);
			objects.Clear();
			routines.Clear();
			Application.loadedLevelName = name;
			scenes[name]();
		}
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void LoadLevel(string name) { Player.levelToLoad = name; }
	}

	public static class Resources
	{
		static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		// Host side: keeps the object out of the running scene as the prefab at this path.
		public static void Add(string path, GameObject prefab)
		{
			Player.objects.Remove(prefab);
			prefabs[path] = prefab;
		}

		public static Object Load(string path)
		{
			GameObject prefab;
			prefabs.TryGetValue(path, out prefab);
			return prefab;
		}
	}
}

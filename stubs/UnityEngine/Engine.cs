// A plain stand-in for the Unity engine, written for this game: the host's side, which is no Unity
// API. It holds the one static world, builds scenes through the host's builders, wakes scripts,
// runs frames (fixed steps and physics, Start, Update, coroutines, invokes), removes destroyed
// objects and loads levels at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		private const float FixedStep = 0.02f;
		private const float Gravity = 9.81f;
		private const double Slack = 1e-6;
		private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public int frame;
			public double until;
		}

		private class Repeat
		{
			public MonoBehaviour owner;
			public string method;
			public double next;
			public float rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool building;
		internal static double now;
		internal static string levelToLoad;
		private static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> messages = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		private static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly List<Repeat> invokes = new List<Repeat>();
		private static readonly List<KeyValuePair<Object, double>> removals = new List<KeyValuePair<Object, double>>();
		private static int frame;
		private static double fixedLeft;

		/// <summary>Registers the code that builds a scene, as Unity would load it.</summary>
		public static void AddScene(string name, Action build)
		{
			scenes[name] = build;
		}

		/// <summary>Takes the object and its children out of the world: a prefab never wakes and is never found.</summary>
		public static void AddPrefab(string path, GameObject gameObject)
		{
			foreach (GameObject g in Tree(gameObject))
			{
				g.isPrefab = true;
				objects.Remove(g);
			}
			prefabs[path] = gameObject;
		}

		/// <summary>The key is down for the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			nextKeys.Add(key);
		}

		/// <summary>Frames of 1/30 s.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds * 30); i > 0; i--)
				Step(1f / 30f);
		}

		/// <summary>One frame.</summary>
		public static void Step(float seconds)
		{
			frame++;
			now += seconds;
			keys.Clear();
			keys.UnionWith(nextKeys);
			nextKeys.Clear();
			foreach (MonoBehaviour b in Running(null))
			{
				if (!b.started && !b.destroyed)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			Time.deltaTime = FixedStep;
			for (fixedLeft += seconds; fixedLeft >= FixedStep - Slack; fixedLeft -= FixedStep)
			{
				foreach (MonoBehaviour b in Running(null))
					Send(b, "FixedUpdate");
				Physics();
			}
			Time.deltaTime = seconds;
			foreach (MonoBehaviour b in Running(null))
			{
				if (b.started && !b.destroyed)
					Send(b, "Update");
			}
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner.destroyed)
					routines.Remove(r);
				else if (routines.Contains(r) && frame >= r.frame && now + Slack >= r.until)
					Advance(r);
			}
			foreach (Repeat r in invokes.ToArray())
			{
				while (invokes.Contains(r) && !r.owner.destroyed && r.next <= now + Slack)
				{
					r.next += r.rate;
					Send(r.owner, r.method);
				}
				if (r.owner.destroyed)
					invokes.Remove(r);
			}
			keys.Clear();
			EndOfFrame();
		}

		/// <summary>Destroys every object and forgets scenes, prefabs, time, keys and notifications.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.transform.parent == null)
					DestroyNow(g);
			}
			objects.Clear();
			prefabs.Clear();
			scenes.Clear();
			keys.Clear();
			nextKeys.Clear();
			pending.Clear();
			routines.Clear();
			invokes.Clear();
			removals.Clear();
			levelToLoad = null;
			now = 0;
			frame = 0;
			fixedLeft = 0;
			Time.deltaTime = 0;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.loadedLevelName = string.Empty;
			RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.2f);
			RenderSettings.skybox = null;
			NotificationServices.scheduled.Clear();
		}

		private static void EndOfFrame()
		{
			RemoveDue();
			if (levelToLoad == null)
				return;
			string name = levelToLoad;
			levelToLoad = null;
			if (!scenes.ContainsKey(name))
			{
				Console.Error.WriteLine("Level '" + name + "' couldn't be loaded: it is not in the build");
				return;
			}
			foreach (GameObject g in objects.ToArray())
			{
				if (g.transform.parent == null && !g.kept)
					DestroyNow(g);
			}
			Application.loadedLevelName = name;
			building = true;
			scenes[name]();
			building = false;
			foreach (MonoBehaviour b in pending.ToArray())
			{
				if (!b.awoken && !b.destroyed && !b.gameObject.isPrefab && b.gameObject.activeInHierarchy)
					Wake(b);
			}
			pending.Clear();
			RemoveDue();
		}

		private static void RemoveDue()
		{
			foreach (KeyValuePair<Object, double> r in removals.ToArray())
			{
				if (r.Value > now + Slack)
					continue;
				removals.Remove(r);
				GameObject g = r.Key as GameObject;
				if (g != null)
				{
					DestroyNow(g);
					continue;
				}
				Component c = (Component)r.Key;
				if (!c.destroyed)
				{
					if (c is MonoBehaviour && Running(c.gameObject).Contains((MonoBehaviour)c))
						Send((MonoBehaviour)c, "OnDisable");
					c.destroyed = true;
					c.gameObject.components.Remove(c);
				}
			}
		}

		private static void DestroyNow(GameObject root)
		{
			if (root.destroyed)
				return;
			// Only OnDisable is sent before the tree is marked destroyed. Unity also calls
			// OnDestroy on each script, and no script here ever gets OnDestroy.
			foreach (MonoBehaviour b in Running(root))
				Send(b, "OnDisable");
			foreach (GameObject g in Tree(root))
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
				objects.Remove(g);
			}
			if (root.transform.parent != null)
				root.transform.parent.children.Remove(root.transform);
		}

		private static void Physics()
		{
			foreach (GameObject g in Live())
			{
				Rigidbody body = g.rigidbody;
				if (body == null)
					continue;
				body.velocity.y -= Gravity * FixedStep;
				Vector3 p = g.transform.position + body.velocity * FixedStep;
				if (p.y <= 0 && body.velocity.y <= 0)
				{
					p.y = 0;
					body.velocity.y = 0;
				}
				g.transform.position = p;
			}
		}

		internal static void Remove(Object obj, float delay)
		{
			removals.Add(new KeyValuePair<Object, double>(obj, now + delay));
		}

		/// <summary>The active objects of the loaded scene and the kept ones; never prefabs.</summary>
		internal static List<GameObject> Live()
		{
			return objects.FindAll(g => !g.destroyed && g.activeInHierarchy);
		}

		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> tree = new List<GameObject>();
			tree.Add(root);
			foreach (Transform child in root.transform.children)
				tree.AddRange(Tree(child.gameObject));
			return tree;
		}

		/// <summary>The woken, enabled scripts on active objects: of one tree, or of the world when root is null.</summary>
		internal static List<MonoBehaviour> Running(GameObject root)
		{
			List<MonoBehaviour> running = new List<MonoBehaviour>();
			foreach (GameObject g in root == null ? objects.ToArray() : Tree(root).ToArray())
			{
				if (g.destroyed || g.isPrefab || !g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && b.awoken && b.enabled && !b.destroyed)
						running.Add(b);
				}
			}
			return running;
		}

		internal static void Added(MonoBehaviour b)
		{
			if (building)
				pending.Add(b);
			else if (!b.gameObject.isPrefab && b.gameObject.activeInHierarchy)
				Wake(b);
		}

		/// <summary>After an object is activated: wakes its scripts that never woke, and enables the others.</summary>
		internal static void Activated(GameObject root, List<MonoBehaviour> runningBefore)
		{
			foreach (GameObject g in Tree(root))
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (Component c in g.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.destroyed)
						continue;
					if (!b.awoken)
						Wake(b);
					else if (b.enabled && !runningBefore.Contains(b))
						Send(b, "OnEnable");
				}
			}
		}

		internal static void Wake(MonoBehaviour b)
		{
			b.awoken = true;
			Send(b, "Awake");
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				Send(b, "OnEnable");
		}

		/// <summary>Calls a message, private or public, with the value when the method takes one.</summary>
		internal static void Send(MonoBehaviour b, string message, object value = null)
		{
			MethodInfo m = FindMessage(b.GetType(), message);
			if (m == null)
				return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine("exception in " + b.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		private static MethodInfo FindMessage(Type type, string message)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, message);
			MethodInfo found;
			if (messages.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (m.Name == message && m.GetParameters().Length <= 1)
						found = m;
				}
			}
			messages[key] = found;
			return found;
		}

		internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name = null)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.body = body;
			r.name = name;
			routines.Add(r);
			Advance(r);
		}

		internal static IEnumerator CallRoutine(MonoBehaviour owner, string methodName, object value)
		{
			// A method name that is not found makes FindMessage give null, so this line throws
			// NullReferenceException; Unity logs that the coroutine couldn't be started. The value
			// is always passed as one argument, so a method that takes none throws here.
			return (IEnumerator)FindMessage(owner.GetType(), methodName).Invoke(owner, new object[] { value });
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			routines.RemoveAll(r => r.owner == owner && r.name == name);
		}

		private static void Advance(Routine r)
		{
			bool more = false;
			try
			{
				more = r.body.MoveNext();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("exception in a coroutine of " + r.owner.GetType().Name + ": " + e);
			}
			if (!more)
			{
				routines.Remove(r);
				return;
			}
			WaitForSeconds wait = r.body.Current as WaitForSeconds;
			r.frame = frame + 1;
			r.until = wait == null ? 0 : now + wait.seconds;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
		{
			Repeat r = new Repeat();
			r.owner = owner;
			r.method = method;
			r.next = now + delay;
			r.rate = rate;
			invokes.Add(r);
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(r => r.owner == owner && r.method == method);
		}

		/// <summary>Copies a tree with its components; a field that points into the tree points at the copy.</summary>
		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
				{
					if (t == typeof(MonoBehaviour))
						continue;
					// Every instance field is copied, private and non-serialized ones included.
					// Unity's Instantiate copies only serialized fields and leaves the others at
					// their defaults.
					foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(pair.Key);
						Object target;
						if (value is Object && map.TryGetValue((Object)value, out target))
							value = target;
						f.SetValue(pair.Value, value);
					}
				}
			}
			foreach (GameObject g in Tree(copy))
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour)
						Added((MonoBehaviour)c);
				}
			}
			return copy;
		}

		private static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.active = original.active;
			map[original] = copy;
			map[original.transform] = copy.transform;
			if (parent != null)
				copy.transform.parent = parent;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localEulerAngles = original.transform.localEulerAngles;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
			{
				if (!(c is Transform))
					map[c] = copy.AddComponent(c.GetType(), false);
			}
			foreach (Transform child in original.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}
	}
}

// A plain stand-in for the Unity engine, written for this game: objects, game objects, components
// and scripts. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private string objectName;
		internal bool destroyed;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return o != null;
		}

		/// <summary>
		/// Equals compares references only, so a destroyed object does not Equals null. Unity's
		/// Equals treats a destroyed object as null, as == does.
		/// </summary>
		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned. A component or an asset makes source null, and the
			// next line throws. Unity clones a component's whole object, or any asset.
			GameObject source = original as GameObject;
			return Engine.Copy(source, source.transform.position, source.transform.rotation);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Copy((GameObject)original, position, rotation);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.Remove(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? ((Component)target).gameObject;
			g.transform.root.gameObject.kept = true;
		}

		/// <summary>The components of that type on active objects of the loaded scene and the kept ones.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.Live())
			{
				foreach (Component c in g.components.ToArray())
				{
					if (type.IsInstanceOfType(c))
						found.Add(c);
				}
			}
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal bool isPrefab;
		internal bool kept;
		internal readonly List<Component> components = new List<Component>();
		private readonly Transform ownTransform;

		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public bool activeSelf { get { return active; } }
		internal bool activeInHierarchy { get { return active && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		public void SetActive(bool value)
		{
			if (active == value)
				return;
			List<MonoBehaviour> running = Engine.Running(this);
			active = value;
			if (Engine.building || isPrefab)
				return;
			if (!value)
			{
				foreach (MonoBehaviour b in running)
					Engine.Send(b, "OnDisable");
				return;
			}
			Engine.Activated(this, running);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T), true);
		}

		internal Component AddComponent(Type type, bool wake)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && wake)
				Engine.Added(b);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T)
					return (T)c;
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			return Engine.Live().Find(g => g.name == name);
		}

		public static GameObject FindWithTag(string tag)
		{
			// A tag that was never defined gives null in this stub, unlike Unity, which throws.
			return Engine.Live().Find(g => g.tag == tag);
		}

		/// <summary>Calls the named method, private or public, on each script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// A method no script has is ignored without a word. Unity's SendMessage logs an error
			// by default.
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour)
					Engine.Send((MonoBehaviour)c, methodName, value);
			}
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public Light light { get { return owner.light; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Animation animation { get { return owner.animation; } }

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return owner.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		/// <summary>Runs the routine to its first yield at once; the rest runs with the frames.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartRoutine(this, routine);
		}

		/// <summary>Calls the named method, private or public, with the value, and runs the routine it returns.</summary>
		public void StartCoroutine(string methodName, object value)
		{
			Engine.StartRoutine(this, Engine.CallRoutine(this, methodName, value), methodName);
		}

		/// <summary>Stops only coroutines started by name.</summary>
		public void StopCoroutine(string methodName)
		{
			Engine.StopRoutines(this, methodName);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}

		public static void print(object message)
		{
			Console.WriteLine(message);
		}
	}
}

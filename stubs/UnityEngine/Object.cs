// Stand-in for Unity's object model: Object, GameObject, Component, Transform, Behaviour and
// MonoBehaviour. The engine's loop that runs them is in Engine.cs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static void Destroy(Object obj)
		{
			Engine.doomed.Add(obj);
		}

		/// <summary>
		/// This stub acts only on a GameObject and leaves a component or asset as it is, unlike
		/// Unity, which destroys those too.
		/// </summary>
		public static void DestroyImmediate(Object obj)
		{
			if (obj is GameObject g)
			{
				g.transform.Detach();
				g.destroyed = true;
				Engine.Refresh(g);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			(target as GameObject ?? ((Component)target).gameObject).keep = true;
		}

		public static Object FindObjectOfType(System.Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(System.Type type)
		{
			return Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool destroyed, keep;
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		public GameObject gameObject => this;

		public GameObject()
		{
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (value == activeSelf)
				return;
			activeSelf = value;
			if (!Engine.building)
				System.Console.WriteLine("[" + name + "] " + (value ? "shown" : "hidden"));
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(System.Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null)
					AddComponent(r.type);
			var c = (Component)System.Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Refresh(this);
			return c;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(System.Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (var c in components.ToArray())
				received |= Engine.Call(c, methodName, value);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			return Engine.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		// The engine's bookkeeping, never copied by cloning.
		internal bool awoken, started, on;
		internal readonly List<(float due, string method)> invokes = new List<(float, string)>();
		internal readonly List<IEnumerator> routines = new List<IEnumerator>();

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => mParent;
			// This stub keeps local position and scale, so the world position changes. Unity's
			// parent setter keeps the world position instead.
			set
			{
				Detach();
				mParent = value;
				if (value == null)
					Engine.roots.Add(gameObject);
				else
					value.children.Add(this);
				Engine.Refresh(gameObject);
			}
		}

		// Without rotation, a point's world position is its parents' offsets and scales applied.
		public Vector3 position
		{
			get
			{
				Vector3 p = localPosition;
				for (Transform t = mParent; t != null; t = t.mParent)
					p = t.localPosition + Vector3.Scale(t.localScale, p);
				return p;
			}
		}

		internal void Detach()
		{
			if (mParent == null)
				Engine.roots.Remove(gameObject);
			else
				mParent.children.Remove(this);
			mParent = null;
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;

		public bool enabled
		{
			get => mEnabled;
			set
			{
				mEnabled = value;
				Engine.Refresh(gameObject);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time)
		{
			invokes.Add((Time.time + time, methodName));
		}

		// As in Unity, the routine runs at once up to its first yield.
		public void StartCoroutine(IEnumerator routine)
		{
			// This stub returns nothing, unlike Unity, whose StartCoroutine gives back a
			// Coroutine.
			if (Engine.Step(routine))
				routines.Add(routine);
		}
	}
}

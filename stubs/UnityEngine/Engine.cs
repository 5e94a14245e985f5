// Stand-in for the Unity engine's player loop: the hierarchy, the life cycle that Unity calls by
// name, frames of simulated time, scene loading and cloning. The player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		// The scene builders, by build index; the player registers them.
		public static Action[] scenes = new Action[0];
		internal static bool building, quitting;
		public static bool over;
		internal static int nextScene = -1;
		internal static List<Object> doomed = new List<Object>();
		static List<Action> answers = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// What an ad reports arrives after the call that showed it, before the next frame's Updates.
		public static void Answer(Action report)
		{
			answers.Add(report);
		}

		public static IEnumerable<GameObject> All()
		{
			return roots.ToArray().SelectMany(Tree);
		}

		static Component[] Live() => All().SelectMany(g => g.components).Where(c => c.on).ToArray();

		static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));
		}

		// Calls a method that Unity would find by name, private ones too; false when there is none.
		internal static bool Call(Component c, string name, object value = null)
		{
			var key = (c.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				for (Type t = c.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
				methods[key] = m;
			}
			if (m == null)
				return false;
			var p = m.GetParameters();
			try
			{
				m.Invoke(c, p.Length == 0 ? null : new[] { Convert.ChangeType(value, p[0].ParameterType) });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		// Brings the life cycle of every component in the tree in line with its state: Awake once the
		// object is active, OnEnable and OnDisable as the component goes live or stops.
		internal static void Refresh(GameObject g)
		{
			if (building)
				return;
			foreach (var c in g.components.ToArray())
			{
				bool active = g.activeInHierarchy;
				if (active && !c.awoken)
				{
					c.awoken = true;
					Call(c, "Awake");
				}
				bool on = active && (!(c is Behaviour b) || b.enabled);
				if (on != c.on)
				{
					c.on = on;
					Call(c, on ? "OnEnable" : "OnDisable");
				}
			}
			foreach (var t in g.transform.children.ToArray())
				Refresh(t.gameObject);
		}

		// Runs a coroutine to its next yield; false when it has ended.
		internal static bool Step(IEnumerator routine)
		{
			try
			{
				return routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				return false;
			}
		}

		public static void Load(int index)
		{
			foreach (var g in roots.ToArray())
				if (!g.keep)
					Object.DestroyImmediate(g);
			building = true;
			scenes[index]();
			building = false;
			foreach (var g in roots.ToArray())
				Refresh(g);
		}

		public static void Frame()
		{
			if (over)
				return;
			List<Action> due = answers;
			answers = new List<Action>();
			foreach (var report in due)
				report();
			Input.NextFrame();
			Time.time += Time.deltaTime;
			Component[] live = Live();
			foreach (var c in live)
				if (c.on && !c.started)
				{
					c.started = true;
					Call(c, "Start");
				}
			foreach (var c in live)
				if (c.on)
					Call(c, "Update");
			foreach (var c in live)
				if (c.on)
				{
					foreach (var i in c.invokes.Where(i => i.due <= Time.time).ToArray())
					{
						c.invokes.Remove(i);
						Call(c, i.method);
					}
					Resume(c, false);
				}
			foreach (var c in live)
				if (c.on)
					Call(c, "LateUpdate");
			foreach (var c in live)
				if (c.on)
					Resume(c, true);
			foreach (var o in doomed.ToArray())
				Object.DestroyImmediate(o);
			doomed.Clear();
			if (nextScene >= 0)
			{
				int index = nextScene;
				nextScene = -1;
				Load(index);
			}
			if (quitting)
				Shutdown();
		}

		// A routine waiting on WaitForEndOfFrame resumes after LateUpdate; any other, after Update.
		static void Resume(Component c, bool endOfFrame)
		{
			foreach (var routine in c.routines.ToArray())
				if ((routine.Current is WaitForEndOfFrame) == endOfFrame && !Step(routine))
					c.routines.Remove(routine);
		}

		// The application closes: every live component gets OnDisable, as Unity does on quit.
		public static void Shutdown()
		{
			if (over)
				return;
			over = true;
			foreach (var c in Live())
			{
				c.on = false;
				Call(c, "OnDisable");
			}
			Console.WriteLine("[app] closed");
		}

		// A copy of the object, its children and their components; a field that referred to something
		// inside the original refers to the copy's counterpart. The copy stands outside the scene.
		internal static GameObject Clone(GameObject original)
		{
			var map = new Dictionary<object, object>();
			GameObject copy = Copy(original, map);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
					for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							object v = f.GetValue(from);
							f.SetValue(pair.Value, v != null && map.TryGetValue(v, out object counterpart) ? counterpart : v);
						}
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject Copy(GameObject original, Dictionary<object, object> map)
		{
			var copy = new GameObject { name = original.name, activeSelf = original.activeSelf };
			copy.transform.Detach();
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (var c in original.components.Where(c => !(c is Transform)))
			{
				var n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
			}
			foreach (var t in original.transform.children)
				Copy(t.gameObject, map).transform.parent = copy.transform;
			return copy;
		}
	}
}

// Stand-in for the engine: the frame loop the host drives (messages by name, starts, fixed steps, invokes, destroys) and Time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public static float frameTime = 1f / 30f;
		public static bool quitRequested;
		public static bool echoLog;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<MonoBehaviour.Invocation> invokes = new List<MonoBehaviour.Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<Component> toStart = new List<Component>();
		static List<GameObject> deferred = new List<GameObject>();
		static float fixedLeft;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public static void MarkPrefab(GameObject go)
		{
			go.prefabMark = true;
			Sync(go);
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames && !quitRequested; i++)
			{
				Frame();
			}
		}

		public static void Frame()
		{
			Time.frameCount++;
			// The clock advances by the fixed frameTime each frame, so realtimeSinceStartup counts
			// simulated frames; in Unity it is wall-clock time and does not follow frame pacing.
			Time.realtimeSinceStartup += frameTime;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			fixedLeft += Time.deltaTime;
			float dt = Time.deltaTime;
			while (fixedLeft >= Time.fixedDeltaTime - 1e-5f)
			{
				fixedLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Broadcast("FixedUpdate", true);
			}
			Time.deltaTime = dt;
			Broadcast("Update", true);
			foreach (MonoBehaviour.Invocation i in invokes.ToArray())
			{
				if (!i.target)
				{
					invokes.Remove(i);
				}
				else if (i.due <= Time.time && invokes.Remove(i))
				{
					Send(i.target, i.method, null);
				}
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && (!co.owner || !co.owner.gameObject.activeInHierarchy))
				{
					co.done = true;
				}
				if (!co.done && co.Ready)
				{
					co.Step();
				}
			}
			coroutines.RemoveAll(co => co.done);
			Broadcast("LateUpdate", true);
			// OnGUI runs once a frame here; Unity may call it several times a frame, once for each
			// GUI event.
			Broadcast("OnGUI", true);
			foreach (Object d in destroyQueue.ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d);
			}
			SceneManager.RunQueued();
			Input.NextFrame();
		}

		/// <summary>Destroys every object and clears scenes, invokes, coroutines, input and time.</summary>
		public static void Reset()
		{
			while (objects.Count > 0)
			{
				DestroyNow(objects[objects.Count - 1].transform.root.gameObject);
			}
			destroyQueue.Clear();
			invokes.Clear();
			coroutines.Clear();
			toStart.Clear();
			deferred.Clear();
			SceneManager.Clear();
			Input.Clear();
			Time.timeScale = 1f;
			Time.time = 0f;
			Time.frameCount = 0;
			fixedLeft = 0f;
			quitRequested = false;
		}

		/// <summary>Starts every awoken enabled component not yet started, those added by a Start too; none that is to be destroyed.</summary>
		static void RunStarts()
		{
			for (int i = 0; i < toStart.Count;)
			{
				Component c = toStart[i];
				bool doomed = c.destroyed || c.doomed || c.gameObject.doomed;
				if (doomed || c.enabledState)
				{
					toStart.RemoveAt(i);
					if (!doomed)
					{
						c.startDone = true;
						Send(c, "Start", null);
					}
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>Sends a message to the components of live active objects (started ones, or all awoken ones).</summary>
		internal static void Broadcast(string message, bool startedOnly)
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c.enabledState && (c.startDone || !startedOnly))
					{
						Send(c, message, null);
					}
				}
			}
		}

		/// <summary>Calls the method of that name (any access, base classes too) that takes no argument or the one given.</summary>
		internal static void Send(Component c, string name, object arg)
		{
			MethodInfo m;
			if (!methods.TryGetValue((c.GetType(), name, arg != null), out m))
			{
				for (Type t = c.GetType(); t != null && m == null; t = t.BaseType)
				{
					foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (mi.Name == name && mi.GetParameters().Length <= (arg != null ? 1 : 0))
						{
							m = mi;
							break;
						}
					}
				}
				methods[(c.GetType(), name, arg != null)] = m;
			}
			// A name that matches no method is passed over silently here; Unity logs an error for
			// a SendMessage with no receiver (its default) or an Invoke whose method cannot be
			// called.
			if (m == null || c.destroyed)
			{
				return;
			}
			try
			{
				m.Invoke(c, arg == null || m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}

		/// <summary>Brings the components of go and its children in line with their active state (deferred while a scene is built).</summary>
		internal static void Sync(GameObject go)
		{
			if (SceneManager.building != null)
			{
				deferred.Add(go);
				return;
			}
			if (go.destroyed)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				SyncComponent(c);
			}
			foreach (Transform t in go.transform.children.ToArray())
			{
				Sync(t.gameObject);
			}
		}

		internal static void SyncComponent(Component c)
		{
			if (SceneManager.building != null)
			{
				deferred.Add(c.gameObject);
				return;
			}
			bool act = !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.isPrefab;
			if (act && !c.awoken)
			{
				c.awoken = true;
				toStart.Add(c);
				Send(c, "Awake", null);
				act = !c.destroyed && c.gameObject.activeInHierarchy;
			}
			Behaviour b = c as Behaviour;
			if (act && (b == null || b.enabled))
			{
				if (!c.enabledState)
				{
					c.enabledState = true;
					Send(c, "OnEnable", null);
				}
			}
			else if (c.enabledState)
			{
				c.enabledState = false;
				Send(c, "OnDisable", null);
			}
		}

		/// <summary>Awakes what was made while a scene was built, in creation order.</summary>
		internal static void RunDeferred()
		{
			GameObject[] list = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in list)
			{
				Sync(go);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj)
			{
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			// A Transform falls through every branch and nothing happens; Unity refuses to destroy
			// a Transform and logs an error.
			if (go != null)
			{
				if (go.transform.parentT != null)
				{
					go.transform.parentT.children.Remove(go.transform);
				}
				DestroyTree(go);
			}
			else if (c != null && !(c is Transform))
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else if (c == null)
			{
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				DestroyComponent(c);
			}
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform t in go.transform.children.ToArray())
			{
				DestroyTree(t.gameObject);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.enabledState)
			{
				c.enabledState = false;
				Send(c, "OnDisable", null);
			}
			if (c.awoken)
			{
				Send(c, "OnDestroy", null);
			}
			c.destroyed = true;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}
}

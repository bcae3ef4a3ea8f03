// Stand-in for the engine: GameObject (components, active state, tag, layer, scene, Find).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool prefabMark;
		internal SceneManager.SceneData sceneData;
		Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.gameObject = this;
			this.components.Add(m_transform);
			sceneData = SceneManager.current;
			EngineLoop.objects.Add(this);
			foreach (Type t in components)
			{
				AddComponent(t);
			}
			EngineLoop.Sync(this);
		}

		public Transform transform { get { return m_transform; } }

		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any string is taken as a tag here; Unity rejects a tag that is not defined in the
		/// project's tag list with an error.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public Scene scene { get { return new Scene(isPrefab ? null : sceneData); } }

		public bool activeSelf { get { return activeSelfValue; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parentT)
				{
					if (!t.gameObject.activeSelfValue)
					{
						return false;
					}
				}
				return true;
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		/// <summary>A prefab asset: marked itself or under a marked object.</summary>
		internal bool isPrefab
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parentT)
				{
					if (t.gameObject.prefabMark)
					{
						return true;
					}
				}
				return false;
			}
		}

		internal void SetScene(SceneManager.SceneData s)
		{
			sceneData = s;
			foreach (Transform c in m_transform.children)
			{
				c.gameObject.SetScene(s);
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfValue != value)
			{
				activeSelfValue = value;
				EngineLoop.Sync(this);
			}
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(r.m_Type1) == null)
				{
					AddComponent(r.m_Type1);
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			Transform t = c as Transform;
			if (t != null)
			{
				// A RectTransform takes the place of the plain Transform.
				t.TakeOver(m_transform);
				components[0] = m_transform = t;
				return t;
			}
			components.Add(c);
			EngineLoop.SyncComponent(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c) && !c.destroyed)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			Collect(list, false, true);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(list, true, includeInactive);
			return list.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.parentT)
			{
				// Inactive objects are searched too here; Unity's GetComponentInParent passes over
				// inactive objects unless asked to include them.
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		void Collect<T>(List<T> list, bool children, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed)
				{
					list.Add((T)(object)c);
				}
			}
			if (children)
			{
				foreach (Transform t in m_transform.children)
				{
					t.gameObject.Collect(list, true, includeInactive);
				}
			}
		}

		/// <summary>Calls the method of that name (any access) on every component of this object.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				EngineLoop.Send(c, methodName, value);
			}
		}

		/// <summary>The first live active object with this name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.objects)
			{
				// The name is compared whole; Unity's Find treats a name containing '/' as a path
				// through the hierarchy.
				if (go.name == name && go.activeInHierarchy && !go.isPrefab)
				{
					return go;
				}
			}
			return null;
		}
	}
}

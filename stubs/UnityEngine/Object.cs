// Stand-in for the engine: the base object (null when destroyed), Destroy, Instantiate, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, doomed;
		string m_name;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed;
			bool bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj)
		{
			if (obj)
			{
				obj.doomed = true;
				EngineLoop.destroyQueue.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj) { EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go)
			{
				// The whole root of a child object is moved here; Unity's DontDestroyOnLoad works
				// only on root objects and warns when given a child.
				go.transform.root.gameObject.SetScene(SceneManagement.SceneManager.ddol);
			}
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, default(Vector3), default(Quaternion)); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		/// <summary>Live objects and components of active objects; the array's element type is the type asked for.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			ArrayList found = new ArrayList();
			foreach (GameObject go in EngineLoop.objects.ToArray())
			{
				if (go.activeInHierarchy && !go.isPrefab)
				{
					if (type.IsInstanceOfType(go))
					{
						found.Add(go);
					}
					foreach (Component c in go.components)
					{
						if (type.IsInstanceOfType(c))
						{
							found.Add(c);
						}
					}
				}
			}
			return (Object[])found.ToArray(type);
		}

		// ---- cloning ----

		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		static Object Clone(Object original, Transform parent, bool pose, Vector3 position, Quaternion rotation)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				// A non-GameObject is copied shallowly, so reference fields are shared with the
				// original; Unity instantiates such objects through serialization, giving the copy
				// its own lists and serialized objects.
				Object copy = (Object)memberwise.Invoke(original, null);
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Object, Object>> pairs = new List<KeyValuePair<Object, Object>>();
			Collect(go, map, pairs);
			foreach (KeyValuePair<Object, Object> p in pairs)
			{
				CopyFields(p.Key, p.Value, map);
			}
			GameObject root = (GameObject)map[go];
			root.transform.parentT = null;
			root.name = go.name + "(Clone)";
			root.prefabMark = false;
			foreach (KeyValuePair<Object, Object> p in pairs)
			{
				GameObject g = p.Value as GameObject;
				if (g != null)
				{
					g.doomed = false;
					g.SetScene(SceneManagement.SceneManager.current);
					EngineLoop.objects.Add(g);
				}
				else
				{
					((Component)p.Value).ResetState();
				}
			}
			if (parent != null)
			{
				root.transform.SetParent(parent, false);
			}
			if (pose)
			{
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			EngineLoop.Sync(root);
			return (Object)map[original];
		}

		static void Collect(GameObject go, Dictionary<object, object> map, List<KeyValuePair<Object, Object>> pairs)
		{
			GameObject g = (GameObject)memberwise.Invoke(go, null);
			map[go] = g;
			pairs.Add(new KeyValuePair<Object, Object>(go, g));
			foreach (Component c in go.components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = n;
				pairs.Add(new KeyValuePair<Object, Object>(c, n));
			}
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, map, pairs);
			}
		}

		static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] f;
			if (!fieldCache.TryGetValue(type, out f))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				}
				f = fieldCache[type] = list.ToArray();
			}
			return f;
		}

		/// <summary>
		/// Every field copied; what points into the original hierarchy is pointed at the clone; arrays,
		/// lists and [Serializable] classes are copied; other framework containers stay as the new
		/// object's constructor made them.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType()))
			{
				object v = f.GetValue(src);
				if (v != null && !v.GetType().IsValueType && v.GetType().Assembly == typeof(object).Assembly
					&& !(v is string) && !(v is Array) && !(v is Delegate) && !IsList(v.GetType()))
				{
					continue;
				}
				f.SetValue(dst, Remap(v, map));
			}
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null)
			{
				return null;
			}
			object m;
			if (map.TryGetValue(v, out m))
			{
				return m;
			}
			Type t = v.GetType();
			if (v is Object || v is string || t.IsPrimitive || t.IsEnum)
			{
				return v;
			}
			Array a = v as Array;
			if (a != null)
			{
				Array c = (Array)a.Clone();
				map[v] = c;
				if (!t.GetElementType().IsPrimitive)
				{
					for (int i = 0; i < a.Length; i++)
					{
						c.SetValue(Remap(a.GetValue(i), map), i);
					}
				}
				return c;
			}
			if (IsList(t))
			{
				IList c = (IList)Activator.CreateInstance(t);
				map[v] = c;
				foreach (object e in (IList)v)
				{
					c.Add(Remap(e, map));
				}
				return c;
			}
			Delegate d = v as Delegate;
			if (d != null)
			{
				Delegate r = null;
				foreach (Delegate x in d.GetInvocationList())
				{
					object target;
					// Delegates, runtime UnityEvent listeners among them, carry over into the
					// clone and are pointed at cloned targets; Unity serializes neither, so its
					// clones start without them.
					r = Delegate.Combine(r, x.Target != null && map.TryGetValue(x.Target, out target) ? Delegate.CreateDelegate(t, target, x.Method) : x);
				}
				return r;
			}
			if (t.Assembly == typeof(object).Assembly || t.Namespace == "UnityEngine" || !(t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false)))
			{
				return v;
			}
			object copy = t.IsValueType ? v : memberwise.Invoke(v, null);
			if (!t.IsValueType)
			{
				map[v] = copy;
			}
			CopyFields(v, copy, map);
			return copy;
		}
	}
}

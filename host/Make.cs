using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
	/// <summary>
	/// Small helpers the scene builders use to make the objects a scene file would hold.
	/// </summary>
	public static class Make
	{
		public static GameObject Go(string name, Transform parent = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.SetParent(parent, false);
			}
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component
		{
			return Go(name, parent).AddComponent<T>();
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			Text t = Add<Text>(name, parent);
			t.text = text;
			return t;
		}

		/// <summary>
		/// A button; with a label, its text sits on a child named name + "Label".
		/// </summary>
		public static Button Button(string name, Transform parent, string label = null)
		{
			Button b = Add<Button>(name, parent);
			if (label != null)
			{
				Text(name + "Label", b.transform, label);
			}
			return b;
		}

		/// <summary>
		/// A prefab asset: add its children and components before Instantiate uses it.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			EngineLoop.MarkPrefab(go);
			return go;
		}
	}
}

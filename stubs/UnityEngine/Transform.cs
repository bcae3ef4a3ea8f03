// Stand-in for the engine: Transform (hierarchy, local and world space).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		/// <summary>Takes the place of another transform of the same object (RectTransform added).</summary>
		internal void TakeOver(Transform t)
		{
			parentT = t.parentT;
			children = t.children;
			localPosition = t.localPosition;
			localRotation = t.localRotation;
			localScale = t.localScale;
			foreach (Transform c in children)
			{
				c.parentT = this;
			}
			if (parentT != null)
			{
				parentT.children[parentT.children.IndexOf(t)] = this;
			}
		}

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public Transform root { get { return parentT == null ? this : parentT.root; } }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (parentT != null)
			{
				parentT.children.Remove(this);
			}
			parentT = p;
			if (p != null)
			{
				p.children.Add(this);
				gameObject.SetScene(p.gameObject.sceneData);
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineLoop.Sync(gameObject);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public void SetSiblingIndex(int index)
		{
			// Without a parent this does nothing, whereas Unity reorders a root object among the
			// root objects of its scene.
			if (parentT != null)
			{
				parentT.children.Remove(this);
				parentT.children.Insert(Mathf.Clamp(index, 0, parentT.children.Count), this);
			}
		}

		/// <summary>A child by name, or a path of names separated by '/'.</summary>
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public Transform FindChild(string n) { return Find(n); }

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 right { get { return rotation * Vector3.right; } }

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			for (Transform t = this; t != null; t = t.parentT)
			{
				p = t.localRotation * Vector3.Scale(t.localScale, p) + t.localPosition;
			}
			return p;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentT != null)
			{
				p = parentT.InverseTransformPoint(p);
			}
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d != Vector3.zero)
			{
				rotation = Quaternion.LookRotation(d);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
	}
}

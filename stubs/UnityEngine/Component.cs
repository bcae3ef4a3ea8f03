// Stand-in for the engine: Component, Behaviour, MonoBehaviour (Invoke, coroutines) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		GameObject m_gameObject;
		internal bool awoken, startDone, enabledState;

		public GameObject gameObject { get { return m_gameObject; } internal set { m_gameObject = value; } }

		public Transform transform { get { return m_gameObject.transform; } }

		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		internal void ResetState()
		{
			awoken = startDone = enabledState = destroyed = doomed = false;
		}

		public bool CompareTag(string tag) { return m_gameObject.tag == tag; }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }

		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }

		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled != value)
				{
					m_enabled = value;
					EngineLoop.SyncComponent(this);
				}
			}
		}

		public bool isActiveAndEnabled { get { return enabledState; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due;
		}

		public void Invoke(string methodName, float time)
		{
			EngineLoop.invokes.Add(new Invocation { target = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke() { EngineLoop.invokes.RemoveAll(i => i.target == this); }

		public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

		/// <summary>Runs the routine to its first yield now; the loop resumes it each frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push(routine);
			EngineLoop.coroutines.Add(co);
			co.Step();
			return co;
		}
	}

	public class YieldInstruction
	{
	}

	/// <summary>Waits while keepWaiting is true.</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int waitFrame;

		internal bool Ready { get { return Time.frameCount >= waitFrame; } }

		/// <summary>Runs until the next yield: nested routines run inside, the rest waits a frame.</summary>
		internal void Step()
		{
			while (!done)
			{
				if (stack.Count == 0)
				{
					done = true;
					return;
				}
				IEnumerator e = stack.Peek();
				try
				{
					if (!e.MoveNext())
					{
						stack.Pop();
						continue;
					}
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					done = true;
					return;
				}
				if (e.Current is IEnumerator)
				{
					stack.Push((IEnumerator)e.Current);
					continue;
				}
				// Any other yielded value, a Coroutine included, waits just one frame here; Unity
				// makes a routine that yields a Coroutine wait until that coroutine has finished.
				waitFrame = Time.frameCount + 1;
				return;
			}
		}
	}
}

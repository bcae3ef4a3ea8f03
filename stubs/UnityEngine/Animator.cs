// Stand-in for the engine's animation state machine: a controller table of states per layer, driven by bool parameters.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The controller asset: per layer, its states in order (the first is the default), each with the
	/// bool parameter that leads to it and its clip's length in seconds. The host builds it.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		internal class State
		{
			public string name;
			public string parameter;
			public float length;
		}

		internal List<List<State>> layers = new List<List<State>>();

		public void AddState(int layer, string stateName, string boolParameter, float clipLength)
		{
			while (layers.Count <= layer)
			{
				layers.Add(new List<State>());
			}
			layers[layer].Add(new State { name = stateName, parameter = boolParameter, length = clipLength });
		}
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime;

		public bool IsName(string stateName)
		{
			return name == stateName;
		}
	}

	/// <summary>
	/// Each Update, a layer whose current state's parameter is false moves to the first of its
	/// states whose bool parameter is true, then its time advances by deltaTime * speed.
	/// </summary>
	public class Animator : Behaviour
	{
		public bool applyRootMotion = true;
		public float speed = 1f;
		RuntimeAnimatorController controller;
		List<string> trueBools = new List<string>();
		RuntimeAnimatorController.State[] current = new RuntimeAnimatorController.State[0];
		float[] time = new float[0];
		Transform[] bones;
		Vector3[] bonePositions;
		Quaternion[] boneRotations;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set
			{
				controller = value;
				int n = value != null ? value.layers.Count : 0;
				current = new RuntimeAnimatorController.State[n];
				time = new float[n];
				for (int i = 0; i < n; i++)
				{
					current[i] = value.layers[i].Count > 0 ? value.layers[i][0] : null;
				}
			}
		}

		public void SetBool(string name, bool value)
		{
			trueBools.Remove(name);
			if (value)
			{
				trueBools.Add(name);
			}
		}

		bool GetBool(string name)
		{
			return trueBools.Contains(name);
		}

		/// <summary>
		/// Jumps to the state in the first layer that has it, at its start.
		/// </summary>
		public void Play(string stateName)
		{
			for (int i = 0; i < current.Length; i++)
			{
				foreach (RuntimeAnimatorController.State s in controller.layers[i])
				{
					if (s.name == stateName)
					{
						current[i] = s;
						time[i] = 0f;
						return;
					}
				}
			}
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			RuntimeAnimatorController.State s = layerIndex < current.Length ? current[layerIndex] : null;
			if (s != null)
			{
				info.name = s.name;
				info.normalizedTime = s.length > 0f ? time[layerIndex] / s.length : 0f;
			}
			return info;
		}

		/// <summary>
		/// Poses the transforms below it that it found on its first Update (and still below it) back
		/// to how they were then, as a clip would, before the states move on.
		/// </summary>
		void Update()
		{
			if (bones == null)
			{
				bones = GetComponentsInChildren<Transform>(true);
				bonePositions = new Vector3[bones.Length];
				boneRotations = new Quaternion[bones.Length];
				for (int i = 0; i < bones.Length; i++)
				{
					bonePositions[i] = bones[i].localPosition;
					boneRotations[i] = bones[i].localRotation;
				}
			}
			for (int i = 0; i < bones.Length; i++)
			{
				if (bones[i] != null && bones[i] != transform && Physics.Under(bones[i], transform))
				{
					bones[i].localPosition = bonePositions[i];
					bones[i].localRotation = boneRotations[i];
				}
			}
			for (int i = 0; i < current.Length; i++)
			{
				if (current[i] == null || !GetBool(current[i].parameter))
				{
					foreach (RuntimeAnimatorController.State s in controller.layers[i])
					{
						if (s != current[i] && GetBool(s.parameter))
						{
							current[i] = s;
							time[i] = 0f;
							break;
						}
					}
				}
				time[i] += Time.deltaTime * speed;
			}
		}
	}
}

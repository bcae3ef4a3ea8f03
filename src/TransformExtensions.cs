using UnityEngine;

public static class TransformExtensions
{
	/// <summary>
	/// First child at any depth with that name, searched level by level; null when none has it.
	/// </summary>
	public static Transform FindDeepChild(this Transform parent, string name)
	{
		System.Collections.Generic.Queue<Transform> queue = new System.Collections.Generic.Queue<Transform>();
		queue.Enqueue(parent);
		while (queue.Count > 0)
		{
			Transform t = queue.Dequeue();
			for (int i = 0; i < t.childCount; i++)
			{
				Transform child = t.GetChild(i);
				if (child.name == name)
				{
					return child;
				}
				queue.Enqueue(child);
			}
		}
		return null;
	}
}

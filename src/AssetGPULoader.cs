using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gathers the materials and meshes of the objects it is given, so they are loaded before play
/// needs them; it lets go of them when destroyed.
/// </summary>
public class AssetGPULoader : MonoBehaviour
{
	List<Object> preloaded = new List<Object>();

	public void PreLoadObject(GameObject go)
	{
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null)
		{
			preloaded.Add(renderer.sharedMaterial);
		}
		MeshFilter meshFilter = go.GetComponent<MeshFilter>();
		if (meshFilter != null)
		{
			preloaded.Add(meshFilter.sharedMesh);
		}
	}
}

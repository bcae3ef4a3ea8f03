// Stand-in for the engine: scenes, built by the builders the host registers for their names.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		internal SceneManager.SceneData data;

		internal Scene(SceneManager.SceneData data) { this.data = data; }

		public string name { get { return data == null ? null : data.name; } }
	}

	public static class SceneManager
	{
		internal class SceneData
		{
			public string name;
		}

		internal static SceneData building, active;
		internal static readonly SceneData ddol = new SceneData { name = "DontDestroyOnLoad" };
		static List<SceneData> loaded = new List<SceneData>();
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();
		static List<Action> queue = new List<Action>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;

		/// <summary>The scene new objects go to: the one being built, else the active one.</summary>
		internal static SceneData current { get { return building ?? active; } }

		public static void RegisterBuilder(string sceneName, Action builder) { builders[sceneName] = builder; }

		/// <summary>Queued: the load runs at the end of the frame.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			queue.Add(() => Load(sceneName, mode));
		}

		/// <summary>At once: the scene's objects are destroyed during the call.</summary>
		public static bool UnloadScene(string name)
		{
			// Any loaded scene may go here, even the last one, which then leaves no active scene;
			// the engine refuses to unload the last loaded scene.
			SceneData data = loaded.Find(s => s.name == name);
			if (data != null)
			{
				foreach (GameObject go in EngineLoop.objects.ToArray())
				{
					if (go.sceneData == data && go.transform.parentT == null)
					{
						EngineLoop.DestroyNow(go);
					}
				}
				Unloaded(data);
			}
			return data != null;
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			queue.Add(() => UnloadScene(sceneName));
			// The unload runs later with the queued loads. The returned operation has nothing to
			// say about it, whereas the engine's operation reports progress and completion.
			return new AsyncOperation();
		}

		internal static void RunQueued()
		{
			while (queue.Count > 0)
			{
				Action a = queue[0];
				queue.RemoveAt(0);
				a();
			}
		}

		internal static void Clear()
		{
			loaded.Clear();
			queue.Clear();
			active = building = null;
		}

		static void Load(string name, LoadSceneMode mode)
		{
			Action builder;
			if (!builders.TryGetValue(name, out builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder is registered for it");
				return;
			}
			if (mode == LoadSceneMode.Single)
			{
				// newest first, so what a later scene holds goes before what it was made by
				GameObject[] all = EngineLoop.objects.ToArray();
				Array.Reverse(all);
				foreach (GameObject go in all)
				{
					if (go.sceneData != ddol && go.transform.parentT == null)
					{
						EngineLoop.DestroyNow(go);
					}
				}
				foreach (SceneData s in loaded.ToArray())
				{
					Unloaded(s);
				}
			}
			SceneData data = new SceneData { name = name };
			loaded.Add(data);
			if (mode == LoadSceneMode.Single || active == null)
			{
				active = data;
			}
			building = data;
			try
			{
				builder();
			}
			finally
			{
				building = null;
			}
			EngineLoop.RunDeferred();
			if (sceneLoaded != null)
			{
				sceneLoaded(new Scene(data), mode);
			}
		}

		static void Unloaded(SceneData data)
		{
			loaded.Remove(data);
			if (active == data)
			{
				active = loaded.Count > 0 ? loaded[0] : null;
			}
			if (sceneUnloaded != null)
			{
				sceneUnloaded(new Scene(data));
			}
		}
	}
}

/*
 * Keeps a static, ordered list of ISystem instances that are created by reflection and loaded. The
 * Core component updates them every frame, and they are unloaded on request, by group, on quit, or
 * when Core is destroyed. Optional public static fields on a system type steer this:
 * __executeOrder sets its list position, __group its group, and __isSupportingSceneChanging
 * whether it survives Core's destruction; a static singleton field is cleared on unload. Core also
 * destroys stray EventSystem objects when a scene loads and releases unused assets when one
 * unloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.SceneManagement;

[ExecuteInEditMode]
[System.Serializable]
public class Core : MonoBehaviour
{
    public static Core singleton;
    private static List<ISystem> loadedSystems = new List<ISystem>();

    // load order, bigger number means it will execute later
    public static int ScriptExecutionOrder_Core = -10;
    public static int ScriptExecutionOrder_MainScenes = -20;

    public static bool IsMobile()
    {
        return true;
    }

    /// <summary>
    /// Non-system types and types already loaded are ignored, so at most one instance per exact
    /// type is kept.
    /// </summary>
    public static void LoadSystem(Type type)
    {
        if (!IsSystem(type))
        {
            return;
        }

        if (IsSystemLoaded(type))
        {
            return;
        }


        ISystem newSystem = (ISystem)System.Activator.CreateInstance(type);
        newSystem.Load();

        // set load order
        FieldInfo order = type.GetField("__executeOrder");
        // The __executeOrder value is used as a list index, so it must lie between zero and the
        // number of systems loaded so far.
        if (order != null)
        {
            int os = Convert.ToInt32(order.GetValue(null));
            loadedSystems.Insert(os, newSystem);
        }
        else
        {
            loadedSystems.Add(newSystem);
        }
    }

    public static int GetLoadedSystemsCount()
    {
        return loadedSystems.Count;
    }

    /// <summary>
    /// Calls Unload, removes the instance from the list, clears a static singleton field if the
    /// type has one, then releases unused assets; a type that is not loaded is a no-op.
    /// </summary>
    public static void UnloadSystem(System.Type type, bool deleteInstance = true)
    {
        if (!IsSystem(type))
        {
            return;
        }

        ISystem instance = GetLoadedSystem(type);
        if (instance == null)
        {
            return;
        }

        FieldInfo fieldSingleton = type.GetField("singleton");

        instance.Unload();

        loadedSystems.Remove(instance);

        if (deleteInstance)
        {
            instance = null;
        }

        if (fieldSingleton != null)
        {
            fieldSingleton.SetValue(null, null);
        }

        Cleanup();
    }

    /// <summary>
    /// Matches exact runtime types, so a subclass of a loaded system counts as a different system.
    /// </summary>
    public static bool IsSystemLoaded(System.Type type)
    {
        foreach(ISystem system in loadedSystems)
        {
            if(system.GetType() == type)
            {
                return true;
            }
        }
        return false;
    }

    public static ISystem GetLoadedSystem(System.Type type)
    {
        foreach (ISystem system in loadedSystems)
        {
            if (type == system.GetType())
            {
                return system;
            }
        }
        return null;
    }

    /// <summary>
    /// Only classes deriving from ISystem qualify; ISystem itself does not, because IsSubclassOf
    /// excludes the type itself.
    /// </summary>
    public static bool IsSystem(System.Type type)
    {
        if(type.IsSubclassOf(typeof(ISystem)))
        {
            return true;
        }
        return false;
    }

    public static void ReloadSystem(System.Type type)
    {
        UnloadSystem(type, true);
        LoadSystem(type);
    }

    public static void LoadAllSystems()
    {
        // create all systems
        System.Type[] types = Assembly.GetExecutingAssembly().GetTypes();
        // LoadSystem filters out non-system types itself, so every type in the assembly can be
        // passed.
        foreach (System.Type type in types)
        {
            LoadSystem(type);
        }
    }

    public static void LoadAllSystemsByGroup(SystemGroup group)
    {
        // create all systems
        System.Type[] types = Assembly.GetExecutingAssembly().GetTypes();
        foreach (System.Type type in types)
        {
            if (!IsSystem(type))
            {
                continue;
            }

            if (group != GetSystemGroup(type))
            {
                continue;
            }

            LoadSystem(type);
        }
    }

    public static void UnloadAllSystemsByGroup(SystemGroup group)
    {
        System.Type[] types = Assembly.GetExecutingAssembly().GetTypes();
        foreach (System.Type type in types)
        {
            if(!IsSystem(type))
            {
                continue;
            }

            if(group != GetSystemGroup(type))
            {
                continue;
            }

            UnloadSystem(type, true);
        }
    }

    /// <summary>
    /// Without a __group field the group is Default; otherwise the field value is converted to a
    /// 16-bit integer and cast to SystemGroup.
    /// </summary>
    public static SystemGroup GetSystemGroup(System.Type type)
    {
        SystemGroup result = SystemGroup.Default;
        FieldInfo fieldSystemGroup = type.GetField("__group");
        if (fieldSystemGroup != null)
        {
            result = (SystemGroup)Convert.ToInt16(fieldSystemGroup.GetValue(null));
        }

        return result;
    }
    
    public static void UnloadAllSystemsExcept(System.Type[] exceptList)
    {
        // Walks backwards because UnloadSystem removes entries, which would otherwise shift items
        // not yet visited.
        for (int i = loadedSystems.Count - 1; i >= 0; i--)
        {
            bool isExcepted = false;
            for(int n = 0; n < exceptList.Length; n++)
            {
                if(loadedSystems[i].GetType() == exceptList[n])
                {
                    isExcepted = true;
                    break;
                }
            }

            if (!isExcepted)
            {
                UnloadSystem(loadedSystems[i].GetType(), true);
            }
        }
    }

    public static void UnloadAllSystemsNotSupportingSceneChanging(System.Type[] exceptList = null)
    {
        for (int i = loadedSystems.Count - 1; i >= 0; i--)
        {
            ISystem system = GetLoadedSystem(loadedSystems[i].GetType());

            bool isExcepted = false;
            if (exceptList != null)
            {
                for (int n = 0; n < exceptList.Length; n++)
                {
                    if (loadedSystems[i].GetType() == exceptList[n])
                    {
                        isExcepted = true;
                        break;
                    }
                }
            }

            if (isExcepted)
            {
                continue;
            }

            // A system with no __isSupportingSceneChanging field is treated as not supporting it
            // and is unloaded.
            bool isSupportingSceneChange = false;

            FieldInfo field = system.GetType().GetField("__isSupportingSceneChanging");
            if (field != null)
            {
                isSupportingSceneChange = Convert.ToBoolean(field.GetValue(null));
            }

            if (!isSupportingSceneChange)
            {
                UnloadSystem(system.GetType(), true);
            }
        }
    }

    public static void UnloadAllSystems()
    {
        // Always takes the last entry, so systems are unloaded in reverse list order until the
        // list is empty.
        while(loadedSystems.Count > 0)
        {
            ISystem system = loadedSystems.Last();
            UnloadSystem(system.GetType(), true);
        }
    }

    public static void SetScriptExecutionOrder(MonoBehaviour script, int order)
    {
    }

    void Awake()
    {
        Core.DebugLog("Core:Awake:frameCount=" + Time.frameCount);

        Core.SetScriptExecutionOrder(this, ScriptExecutionOrder_Core);

        singleton = this;
    }

    public static void QuitGame()
    {
        Application.Quit();
    }

    void OnApplicationQuit()
    {
        Core.UnloadAllSystems();
    }


    public static void Cleanup()
    {
        Resources.UnloadUnusedAssets();
    }

    void OnDestroy()
    {
        // Every loaded system gets OnCoreDestroy, last to first, before the unsupported ones are
        // unloaded; systems that support scene changing stay in the static list after Core is
        // gone.
        for (int i = loadedSystems.Count - 1; i >= 0; i--)
        {
            ISystem system = GetLoadedSystem(loadedSystems[i].GetType());
            system.OnCoreDestroy();
        }

        UnloadAllSystemsNotSupportingSceneChanging(null);

        DebugLog("Core:OnDestroy");
    }

    /// <summary>
    /// Only clears the static reference; the component and the loaded systems are left as they are.
    /// </summary>
    public static void Stop()
    {
        singleton = null;
    }

    /// <summary>
    /// Adds a Core component to the given object, then releases unused assets and removes stray
    /// EventSystem objects.
    /// </summary>
    public static void Start(GameObject go)
    {
        go.AddComponent<Core>();
        Cleanup();
        CleanEventSystems();
    }

    void Update()
    {
        // Runs in list order, so the positions set through __executeOrder decide which system
        // updates first.
        for (int i = 0; i < loadedSystems.Count; i++)
        {
            loadedSystems[i].OnUpdate();
        }
    }

    public static void CleanEventSystems()
    {
        // FindObjectsOfTypeAll also returns inactive objects and assets. Objects outside a scene
        // have a null scene name and are skipped, so only scene instances named EventSystem are
        // destroyed.
        GameObject[] gos = Resources.FindObjectsOfTypeAll<GameObject>();
        var systemses = gos.Where(obj => obj.name == "EventSystem");
        foreach (GameObject system in systemses)
        {
            if(system.name != "MainEventSystem")
            if(system.scene.name != null)
            Destroy(system.gameObject);
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        CleanEventSystems();
    }

    private void OnSceneUnloaded(Scene scene)
    {
        Cleanup();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable ties the scene callbacks to the enabled
    /// state, so a disabled or destroyed Core receives none.
    /// </summary>
    void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += this.OnSceneLoaded;
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded += this.OnSceneUnloaded;
    }

    void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.sceneLoaded -= this.OnSceneLoaded;
        UnityEngine.SceneManagement.SceneManager.sceneUnloaded -= this.OnSceneUnloaded;
    }

    public static void DebugLog(string text)
    {
    }

    public static void DebugLog(float n)
    {
    }

    public static void DebugLog(int n)
    {
    }

}

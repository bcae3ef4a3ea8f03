using UnityEngine;

// ISystem get's derived by various systems in the project, 
// you can also implement any custom system by following this class
[ExecuteInEditMode]
public class ISystem
{
    /// <summary>
    /// Core creates systems through a parameterless constructor, so derived systems need one too.
    /// </summary>
    public ISystem()
    {
    }

    public virtual void Load()
    {
        Core.DebugLog("ISystem:Load:" + GetType());
    }

    public virtual void Start()
    {
        Core.DebugLog("ISystem:Start:" + GetType());
    }

    /// <summary>
    /// Core calls this every frame, in list order.
    /// </summary>
    public virtual void OnUpdate()
    {
    }

    public virtual void OnCoreDestroy()
    {

    }

    public virtual void Unload()
    {
        Core.DebugLog("ISystem:Unload:" + GetType());
    }
}

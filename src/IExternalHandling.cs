/*
 * Base component for sources that write values into a Handling: Init records the target, and
 * OnValidate re-imports into it and refreshes physics after inspector edits.
 */
using UnityEngine;

public class IExternalHandling : MonoBehaviour
{
    [HideInInspector]
    public Handling TargetHandling;
        
    public virtual void ImportTo(Handling handling)
    {
        
    }
        
    public virtual void Init(Handling handling)
    {
        TargetHandling = handling;
    }

    public void OnValidate()
    {
    	if(TargetHandling != null)
    	{
			ImportTo(TargetHandling);
            TargetHandling.UpdatePhysics();
        }
    }
}

/*
 * Swinging door that players can open and close. An interaction moves it from Closed to Opening or
 * from Open to Closing and, during a network game, reports the change by netDoorID. Update then
 * turns the door about its local Y axis until it reaches 90 or 0 degrees. While fully open it
 * enables a carving NavMeshObstacle. Each door joins a static list in Start for lookup by id and
 * leaves it in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour, Interactionable
{
    // network index,  
    public int netDoorID;

    DoorState state;
    float curAngle;

    /// <summary>
    /// Speeds in degrees per second: opening takes 90 / 80 = 1.125 s and closing takes 90 / 45 = 2
    /// s.
    /// </summary>
    float openSpeed = 80, closeSpeed = 45;

    MeshRenderer mr;

    public static List<Door> doors = new List<Door>();

    UnityEngine.AI.NavMeshObstacle nmo;

	 void Start()
    {
        
        if (System_Interaction.singleton != null)
        {
            System_Interaction.singleton.RegisterInteraction(this);

        }

        mr = GetComponent<MeshRenderer>();
        doors.Add(this);

        nmo = gameObject.GetComponent<UnityEngine.AI.NavMeshObstacle>();
        if (nmo == null)
        {
            nmo = gameObject.AddComponent<UnityEngine.AI.NavMeshObstacle>();
        }

        // The obstacle stays off while the door is closed or moving, and is turned on only when
        // the door is fully open.
        nmo.carving = false;
        nmo.enabled = false;

    }

    public bool isClosed()
    {
        return state == DoorState.Closed;
    }

    public Vector3 GetInteractionablePosition()
    {
        return mr.bounds.center;
    }

    public GameObject GetTarget()
    {
        return gameObject;
    }

    public string GetHint()
    {
        if (state == DoorState.Closed)
        {
            return "OPEN";
        }else if(state == DoorState.Open)
        {
            return "CLOSE";
        }
        return string.Empty;
    }
    /// <summary>
    /// True only while the door is at rest, closed or open; during Opening and Closing it returns
    /// false.
    /// </summary>
    public bool GetState()
    {
        if (state == DoorState.Closed ||  state == DoorState.Open)
        {
            return true;
        }
        return false;
    }
    public InteractionIconType GetInteractionIcoType()
    {
        return InteractionIconType.Door;
    }

    /// <summary>
    /// startClosing and startOpening change state without notifying NetGame, unlike
    /// OnLocalPlayerInteraction.
    /// </summary>
    public void startClosing()
    {
        state = DoorState.Closing;
    }
    public void startOpening()
    {
        state = DoorState.Opening;
    }
    /// <summary>
    /// Presses while the door is Opening or Closing have no effect.
    /// </summary>
    public void OnLocalPlayerInteraction()
    {
        if (state == DoorState.Closed)
        {
            if (NetGame.state == NetGameState.Playing)
            {
                NetGame.Singleton.OnDoorStartedOpening(netDoorID);
            }
            state = DoorState.Opening;
        }
        else if(state == DoorState.Open)
        {
             state = DoorState.Closing;
             if (NetGame.state == NetGameState.Playing)
             {
                 NetGame.Singleton.OnDoorStartedClosing(netDoorID);
             }
        }
    }
    void OnDestroy()
    {
        doors.Remove(this);
        if (System_Interaction.singleton != null)
        {
            System_Interaction.singleton.UnregisterInteraction(this);

        }
    }

    void Update()
    {
        if(state == DoorState.Opening)
        {
          
            curAngle += Time.deltaTime * openSpeed;
            // The angle is clamped at 90 so a long frame cannot overshoot. For example, 85 plus
            // 0.1 s of opening gives 93, which becomes 90, and the door turns Open.
            if(curAngle >= 90)
            {
                curAngle = 90;
                state = DoorState.Open;
                nmo.carving = true;
                nmo.enabled = true;
            }
            // Only the local Y euler angle is replaced, so any X and Z tilt is kept.
            Vector3 e = transform.localEulerAngles;
            e.y = curAngle;
            transform.localEulerAngles = e;
        }
        if (state == DoorState.Closing)
        {
            curAngle -= Time.deltaTime * closeSpeed;
            if (curAngle <= 0)
            {
                curAngle = 0;
                state = DoorState.Closed;
                nmo.carving = false;
                nmo.enabled = false;

            }
            Vector3 e = transform.localEulerAngles;
            e.y = curAngle;
            transform.localEulerAngles = e;
        }
    }


    internal static Door findDoorForID(int netDoorIndex)
    {
        for (int k = 0; k < doors.Count; k++)
        {
            // Null entries are skipped, and the first door with a matching id is returned.
            if (doors[k] == null)
            {
                continue;
            }
            if (doors[k].netDoorID == netDoorIndex)
            {
                return doors[k];
            }
        }
        return null;
    }
}

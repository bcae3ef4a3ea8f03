/*
 * World item that the local player can pick up. Each pickup adds itself to the static netItems
 * list in Start and leaves it in OnDestroy, so findItemForID can resolve a network id to a live
 * object. It also registers with the interaction system when one exists. Through the
 * Interactionable methods it supplies a hint naming the item, and it passes itself to the player
 * on interaction.
 */
using UnityEngine;

public class ItemPickup : MonoBehaviour, Interactionable
{
    public ItemType itemType;

    // a count of items if it's a pickupable item.
    public int count = 1;

    public bool bDroppedByPlayer = false;
    public int netPickupID = 0;

    /// <summary>
    /// Starts at 1, so the ids handed out are 1, 2, 3 and so on; 0 remains the default netPickupID
    /// of a pickup that never received one.
    /// </summary>
    public static int netPickupIDCounter = 1;
    public static int getAndIncreaseNetItemCounter()
    {
        int ret = netPickupIDCounter;
        netPickupIDCounter++;
        return ret;
    }

    public static System.Collections.Generic.List<ItemPickup> netItems = new System.Collections.Generic.List<ItemPickup>();

    void Start ()
    {
        ItemPickup.netItems.Add(this);

        if (System_Interaction.singleton != null)
        {
            System_Interaction.singleton.RegisterInteraction(this);

        }
    }
    void OnDestroy()
    {
        ItemPickup.netItems.Remove(this);
        if (System_Interaction.singleton != null)
        {
            System_Interaction.singleton.UnregisterInteraction(this);

        }

    }

    // Update is called once per frame
    void Update ()
    {          
    }

    public static ItemPickup findItemForID(int id)
    {
        for (int k = 0; k < netItems.Count; k++)
        {
            // Returns the first match; ids are not checked for duplicates.
            if (netItems[k].netPickupID == id)
            {
                return netItems[k];
            }
        }
        return null;
    }

    public GameObject GetTarget()
    {
        return gameObject;
    }

    public Vector3 GetInteractionablePosition()
    {
        return transform.position;
    }

    public string GetHint()
    {
        // Falls back to the word ITEM when no ItemInfo exists for this type.
        ItemInfo i = System_Items.singleton.GetItemInfo(this.itemType);
        string name;
        if(i != null)
        {
             name = i.Name;
        }else
        {
            name = "ITEM";
        }
        return "PICK UP " + name;
    }

    /// <summary>
    /// Always available, unlike Door, which is unavailable while it moves.
    /// </summary>
    public bool GetState()
    {
        return true;
    }

    public InteractionIconType GetInteractionIcoType()
    {
        return InteractionIconType.Pickup;
    }

    public void OnLocalPlayerInteraction()
    {
        PlayerCharacter.Singleton.pickupItem(this);        
    }

   
    internal void enableRigidBody()
    {
        // Adds a Rigidbody only when none exists; repeat calls keep the existing one.
        if(GetComponent<Rigidbody>() == null)
        {
            gameObject.AddComponent<Rigidbody>();
        }
    } 
}

/*
 * Looks up item pickup prefabs by ItemType, reached through a static Singleton set in Start. It
 * creates items by cloning the matching prefab. Helmets are cloned with their pickup behaviour
 * disabled so they can be worn. World pickups get a count, a network id, a position and a
 * Rigidbody. getRandomHelmetType picks uniformly from the fixed helmet list.
 */
using System;
using UnityEngine;

public class ItemManager: MonoBehaviour
{
    public static ItemManager Singleton;

    public ItemPickup[] pickups;

  

    public static ItemType getRandomHelmetType()
    {
        int r = UnityEngine.Random.RandomRange(0, helmetTypes.Length);
        return helmetTypes[r];
            
        
    }


    void Start()
    {
        Singleton = this;
    }

    // Update is called once per frame
    void Update()
    {

    }


    public static ItemType[] helmetTypes = { ItemType.Helmet_AmericanFootball, ItemType.Helmet_Barbute, ItemType.Helmet_Bust, ItemType.Helmet_M88, ItemType.Helmet_rx7gp, ItemType.Helmet_Spartan, ItemType.Helmet_Stanhelm };



    public GameObject instanceHelmetForId(ItemType v)
    {
    
        ItemPickup ip = findPickupForItemType(v);
        if(ip == null)
        {
            return null;
        }

        GameObject instance =  (GameObject)GameObject.Instantiate(ip.gameObject);
        // Disabling the clone's ItemPickup keeps its Start from running while it stays disabled;
        // that Start would register it in netItems and with the interaction system.
        if(instance.GetComponent<ItemPickup>() != null)
        {
            instance.GetComponent<ItemPickup>().enabled = false;
        }
        return instance;
    }

    public ItemPickup findPickupForItemType(ItemType t)
    {
        // Linear search that returns the first prefab whose itemType matches, or null.
        for(int k = 0; k < pickups.Length;k++)
        {
            if(pickups[k].itemType == t)
            {
                return pickups[k];
            }
        }
        return null;
    }
    public ItemPickup instantiateItemPickup(ItemType t)
    {
        ItemPickup ip = findPickupForItemType(t);
        if(ip == null)
        {
            return null;
        }
        return (ItemPickup)GameObject.Instantiate(ip);
    }

    public ItemPickup instantiateItemPickupAndSetupPhysics(ItemType t, Vector3 p, int itemCount, int netItemIndex)
    {
        if(t == ItemType.None)
        {
            return null;
        }
        // Both None and a missing prefab return null, but only the missing prefab is logged.
        ItemPickup ip = instantiateItemPickup(t);
        if (ip == null)
        {
            Core.DebugLog("Failed to find pickup for " + t);
            return null;
        }

        ip.count = itemCount;
        ip.netPickupID = netItemIndex;
        ip.transform.position = p;
        ip.gameObject.active = true;

        // A Rigidbody is enabled so the item falls, and RemoveRigidBodyAfterFall is added
        // alongside it.
        ip.enableRigidBody();
        ip.gameObject.AddComponent<RemoveRigidBodyAfterFall>();


        return ip;
    }
}

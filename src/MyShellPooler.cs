/*
 * Keeps a growing pool of shell objects built from the weapon manager's shell prefab. An inactive
 * shell is reused before a new one is created, and a shell returns to the pool as soon as its
 * object is deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyShellPooler 
{
    List<MyShell> shells = new List<MyShell>();

    /// <summary>
    /// Needs WeaponManager.Singleton to exist, since each of the 100 preallocated shells
    /// instantiates its prefab.
    /// </summary>
    public MyShellPooler()
    {
        //create 100 first
        for (int i = 0; i < 100; i++)
        {
            MyShell shell = allocNextShell();
            shell.gameObject.active = false;
        }
    }

    MyShell allocNextShell()
    {
        GameObject prefab = WeaponManager.Singleton.pfb_shell;

        GameObject go = (GameObject)GameObject.Instantiate(prefab);
        MyShell shell = go.AddComponent<MyShell>();

        shell.rb = go.AddComponent<Rigidbody>();

        go.transform.SetParent(WeaponManager.Singleton.shellsParent.transform);

        shells.Add(shell);

        return shell;
    }

    /// <summary>
    /// Returns the first inactive shell without activating it, so the caller must activate it or
    /// the same shell comes back again.
    /// </summary>
    public MyShell getNextShell()
    {
        for (int i = 0; i < shells.Count; i++)
        {
            if (shells[i].gameObject.active)
                continue;

            return shells[i];
        }

        return allocNextShell();
    }
}

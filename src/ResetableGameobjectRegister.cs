/*
 * Holds a serialized list of ResetableGameobject components and resets each of them in list order
 * through one static call, which does nothing while the EditorSingleton has no instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResetableGameobjectRegister : EditorSingleton<ResetableGameobjectRegister>
{
    [SerializeField] private List<ResetableGameobject> _resetableGameobjects = new List<ResetableGameobject>();

    private void ResetGameobjects()
    {
        foreach (ResetableGameobject resetableGameobject in _resetableGameobjects)
        {
            resetableGameobject.ResetGameobject();
        }
    }

    public static void ResetRegisteredGameobjects()
    {
        if (Instance == null)
        {
            return;
        }

        Instance.ResetGameobjects();
    }
}

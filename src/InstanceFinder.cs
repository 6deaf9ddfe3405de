using UnityEngine;

public class InstanceFinder
{
    /// <summary>
    /// The live instance of T in the scene, or null.
    /// </summary>
    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }
}

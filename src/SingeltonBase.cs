using UnityEngine;

/// <summary>
/// Gives the one T in the scene, or a new object holding one when there is none. A destroyed one
/// is replaced.
/// </summary>
public class SingeltonBase<T> : MonoBehaviour where T : MonoBehaviour, new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType<T>();
                if (!instance)
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }
}

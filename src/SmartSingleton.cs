using UnityEngine;

/// <summary>
/// Placed on the same object as its T. Instance is that T, looked up again once the scene that
/// held the last one is gone.
/// </summary>
public class SmartSingleton<T> : MonoBehaviour where T : Component
{
    static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<SmartSingleton<T>>().GetComponent<T>();
            }
            return s_Instance;
        }
    }
}

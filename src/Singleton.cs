/*
 * Gives each subclass a static Instance, found lazily in the scene and kept across scene loads; if
 * a different object is found later, its component is destroyed.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();

            }
            else if (instance != FindObjectOfType<T>())
            {
                Destroy(FindObjectOfType<T>());

            }

            if (instance != null)
            {
                DontDestroyOnLoad(instance);
            }

            return instance;
        }
    }

}

/*
 * Keeps the first instance's GameObject alive across scene loads and destroys any later duplicate
 * GameObject in Awake.
 */
using UnityEngine;

public class SingletonContainer : MonoBehaviour 
{
    private static SingletonContainer instance = null;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}

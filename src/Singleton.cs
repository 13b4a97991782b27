/*
 * Generic base that keeps the first awakened component of type T in a static Instance and destroys
 * the GameObject of any later copy; Init still runs on a copy, because Destroy only takes effect
 * later.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;
    public static T Instance => m_Instance;

    [Header("Singleton Parameter")]
    public bool IsDontDestroyOnLoad = true;

    protected virtual void Awake()
    {
        if (IsDontDestroyOnLoad)
        {
            DontDestroyOnLoad(gameObject);
        }

        if (m_Instance == null)
        {
            m_Instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }

        Init();
    }

    protected virtual void Init()
	{
    }
}

/*
 * Lazily creates one persistent object carrying this component and a UnityMessageReceiver, to
 * which further receiver components are attached.
 */
using UnityEngine;

public class UNotificationCenter: MonoBehaviour
{
    public static UNotificationCenter Instance{get; private set;}

    public static void Init()
    {
        // Repeat calls only log a message, so Init can be called more than once.
        if(Instance == null)
        {
            var go = new GameObject("UNotificationCenter", typeof(UNotificationCenter), typeof(UnityMessageReceiver));
            Instance = go.GetComponent<UNotificationCenter>();
            DontDestroyOnLoad(Instance.gameObject);
            Debug.Log("UNotificationCenter Inited");
        }
        else
        {
            Debug.Log("UNotificationCenter Was Inited");
        }
    }

    public static T AddUMessageReceiver<T>() where T: MonoBehaviour
    {
        if(Instance != null)
        {
            // Returns the new component; before Init it logs an error and returns null.
            return Instance.gameObject.AddComponent<T>();
        }
        Debug.LogError("UNotificationCenter Need To Init");
        return null;
    }
}

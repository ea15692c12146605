/*
 * Generic holder for one instance of T, which must be assigned through the setter before use. The
 * first assignment sticks, and later ones are ignored while it is set.
 */
using System;
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

    private static T _instance;

    public static T Instance
    {
        get { 
            if (Singleton<T>._instance == null)
            {
                Debug.LogError("An instance of " + typeof(T) + " is not to be instance object.");
                return null;
            }
            return Singleton<T>._instance;
        }
        set { 
            if (Singleton<T>._instance == null)
            {
                Singleton<T>._instance = value;
            }
        }
    }
}

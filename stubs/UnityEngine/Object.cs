// Stand-in for the Unity engine (UnityEngine): the base Object with Unity's null rules, destruction,
// instantiation and lookup, and ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextInstanceID = 1;

        private readonly int m_InstanceID;
        private string m_Name = string.Empty;

        // True once the object is destroyed: it then compares equal to null and converts to false.
        internal bool m_Destroyed;

        public Object()
        {
            m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextInstanceID);
        }

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            return m_InstanceID;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return m_InstanceID;
        }

        // A destroyed object equals null; two live references are equal only if they are the same object.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null;
            bool yNull = (object)y == null;
            if (xNull && yNull) return true;
            if (xNull) return y.m_Destroyed;
            if (yNull) return x.m_Destroyed;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.m_Destroyed;
        }

        // Removes the object at the end of the frame, or once t seconds of scaled time have passed.
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.QueueDestroy(obj, t);
        }

        public static void DestroyObject(Object obj, float t = 0f)
        {
            Engine.QueueDestroy(obj, t);
        }

        // There is only one scene, so every object already survives; nothing to do.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, true, position, rotation);
        }

        // Components (and GameObjects) of that type on objects that are active in the hierarchy.
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.FindObjects(type).ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<Object> found = Engine.FindObjects(typeof(T));
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)found[i];
            }
            return result;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }
}

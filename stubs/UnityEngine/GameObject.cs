// Stand-in for the Unity engine (UnityEngine): GameObject with its components, active state, tag,
// layer and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        private readonly Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        private bool m_ActiveSelf = true;
        // Cached activeSelf of this object and all its ancestors, kept up to date by the engine.
        internal bool m_ActiveInHierarchy;
        private string m_Tag = "Untagged";
        private int m_Layer;

        public GameObject() : this("New Game Object", false)
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        // A dormant object starts inactive in the hierarchy (used while a clone is being built).
        internal GameObject(string name, bool dormant)
        {
            this.name = name;
            m_ActiveInHierarchy = !dormant;
            m_Transform = new Transform();
            m_Transform.Attach(this);
            m_Transform.m_Awoken = true;
            Engine.RegisterGameObject(this);
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_ActiveInHierarchy && !m_Destroyed; }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Transform parent = m_Transform.m_Parent;
            Engine.UpdateActiveTree(this, parent == null || parent.gameObject.m_ActiveInHierarchy);
        }

        internal void SetActiveSelfQuiet(bool value)
        {
            m_ActiveSelf = value;
        }

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_Tag == tag;
        }

        public int layer
        {
            get { return m_Layer; }
            set { m_Layer = value; }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return GetComponent<Rigidbody2D>(); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed)
            {
                Debug.LogError("AddComponent on a destroyed GameObject '" + name + "'");
                return null;
            }
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract
                || componentType == typeof(Transform))
            {
                Debug.LogError("AddComponent: cannot add a component of type " + componentType);
                return null;
            }
            object[] required = componentType.GetCustomAttributes(typeof(RequireComponent), true);
            for (int i = 0; i < required.Length; i++)
            {
                Type t = ((RequireComponent)required[i]).m_Type0;
                if (t != null && !t.IsAbstract && t != componentType && GetComponent(t) == null)
                {
                    AddComponent(t);
                }
            }
            Component component = Engine.CreateComponent(componentType);
            if (component == null) return null;
            component.Attach(this);
            if (m_ActiveInHierarchy)
            {
                Engine.WakeComponent(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                object c = m_Components[i];
                if (c is T) return (T)c;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < m_Components.Count; i++)
            {
                Component c = m_Components[i];
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> result = new List<T>();
            for (int i = 0; i < m_Components.Count; i++)
            {
                object c = m_Components[i];
                if (c is T) result.Add((T)c);
            }
            return result.ToArray();
        }

        // The first match on this object or its descendants, depth first, active objects only.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default(T);
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in m_Transform)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> result = new List<T>();
            CollectInChildren(this, includeInactive, result);
            return result.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            for (int i = 0; i < go.m_Components.Count; i++)
            {
                object c = go.m_Components[i];
                if (c is T) result.Add((T)c);
            }
            List<Transform> children = go.m_Transform.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                CollectInChildren(children[i].gameObject, includeInactive, result);
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Messages.Send(this, methodName, false, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            Messages.Send(this, methodName, true, value, options);
        }
    }
}

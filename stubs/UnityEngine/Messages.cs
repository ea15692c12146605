// Stand-in for the Unity engine (UnityEngine): finding the scripts' message methods by name
// (any access modifier, cached per type) and delivering them, SendMessage included.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class MessageTable
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();

        private readonly Type m_Type;
        private readonly Dictionary<string, MethodInfo> m_NoArg = new Dictionary<string, MethodInfo>();
        private readonly Dictionary<string, MethodInfo> m_OneArg = new Dictionary<string, MethodInfo>();

        public readonly MethodInfo awake;
        public readonly MethodInfo onEnable;
        public readonly MethodInfo onDisable;
        public readonly MethodInfo onDestroy;
        public readonly MethodInfo start;
        public readonly MethodInfo update;
        public readonly MethodInfo fixedUpdate;
        public readonly MethodInfo lateUpdate;
        public readonly MethodInfo triggerEnter;
        public readonly MethodInfo triggerStay;
        public readonly MethodInfo triggerExit;
        public readonly MethodInfo applicationPause;
        public readonly bool applicationPauseTakesBool;
        public readonly MethodInfo applicationQuit;

        private MessageTable(Type type)
        {
            m_Type = type;
            awake = Void(Find("Awake", 0));
            onEnable = Void(Find("OnEnable", 0));
            onDisable = Void(Find("OnDisable", 0));
            onDestroy = Void(Find("OnDestroy", 0));
            MethodInfo s = Find("Start", 0);
            if (s != null && (s.ReturnType == typeof(void) || s.ReturnType == typeof(System.Collections.IEnumerator))) start = s;
            update = Void(Find("Update", 0));
            fixedUpdate = Void(Find("FixedUpdate", 0));
            lateUpdate = Void(Find("LateUpdate", 0));
            triggerEnter = TakesCollider(Find("OnTriggerEnter2D", 1));
            triggerStay = TakesCollider(Find("OnTriggerStay2D", 1));
            triggerExit = TakesCollider(Find("OnTriggerExit2D", 1));
            MethodInfo pause = Find("OnApplicationPause", 1);
            if (pause != null && pause.GetParameters()[0].ParameterType == typeof(bool))
            {
                applicationPause = pause;
                applicationPauseTakesBool = true;
            }
            else
            {
                applicationPause = Find("OnApplicationPause", 0);
            }
            applicationQuit = Find("OnApplicationQuit", 0);
        }

        public static MessageTable For(Type type)
        {
            MessageTable table;
            if (!s_Tables.TryGetValue(type, out table))
            {
                table = new MessageTable(type);
                s_Tables[type] = table;
            }
            return table;
        }

        // The most derived method with that name and parameter count (0 or 1), private ones of
        // base classes included; null if there is none.
        public MethodInfo Find(string name, int parameterCount)
        {
            Dictionary<string, MethodInfo> cache = parameterCount == 0 ? m_NoArg : m_OneArg;
            MethodInfo found;
            if (cache.TryGetValue(name, out found)) return found;
            found = null;
            for (Type t = m_Type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                MethodInfo[] methods = t.GetMethods(Declared);
                for (int i = 0; i < methods.Length; i++)
                {
                    MethodInfo m = methods[i];
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            cache[name] = found;
            return found;
        }

        private static MethodInfo Void(MethodInfo m)
        {
            return m != null && m.ReturnType == typeof(void) ? m : null;
        }

        private static MethodInfo TakesCollider(MethodInfo m)
        {
            return m != null && m.GetParameters()[0].ParameterType.IsAssignableFrom(typeof(Collider2D)) ? m : null;
        }
    }

    internal static class Messages
    {
        // Calls a message; an exception is logged and counted, never passed on (as in Unity).
        internal static object Call(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                return null;
            }
        }

        internal static void Send(GameObject go, string methodName, bool hasValue, object value, SendMessageOptions options)
        {
            if (go.m_Destroyed || !go.m_ActiveInHierarchy) return;
            bool received = false;
            Component[] components = go.m_Components.ToArray();
            object[] args = hasValue ? new object[] { value } : null;
            for (int i = 0; i < components.Length; i++)
            {
                MonoBehaviour behaviour = components[i] as MonoBehaviour;
                if ((object)behaviour == null || behaviour.m_Destroyed) continue;
                MethodInfo method = behaviour.messages.Find(methodName, hasValue ? 1 : 0);
                if (method == null) continue;
                if (hasValue)
                {
                    Type parameterType = method.GetParameters()[0].ParameterType;
                    bool fits = value == null
                        ? !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null
                        : parameterType.IsInstanceOfType(value);
                    if (!fits) continue;
                }
                received = true;
                Call(behaviour, method, args);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + go.name + ")");
            }
        }

        // Trigger messages go to every script of the object, enabled or not (as in Unity).
        internal static void SendTrigger(GameObject go, int kind, Collider2D other)
        {
            if (go.m_Destroyed || !go.m_ActiveInHierarchy) return;
            Component[] components = go.m_Components.ToArray();
            object[] args = new object[] { other };
            for (int i = 0; i < components.Length; i++)
            {
                MonoBehaviour behaviour = components[i] as MonoBehaviour;
                if ((object)behaviour == null || behaviour.m_Destroyed) continue;
                MessageTable table = behaviour.messages;
                MethodInfo method = kind == 0 ? table.triggerEnter : kind == 1 ? table.triggerStay : table.triggerExit;
                if (method != null && go.m_ActiveInHierarchy) Call(behaviour, method, args);
            }
        }
    }
}

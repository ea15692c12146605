// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of the game's scripts, with
// coroutines and Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        // Set once Start has run (or was found missing); Update and FixedUpdate wait for it.
        internal bool m_Started;
        internal bool m_StartQueued;
        // Cached per-instance delegates for the per-frame messages (null when the script has none).
        internal Action m_Update;
        internal Action m_FixedUpdate;
        internal Action m_LateUpdate;
        private MessageTable m_Messages;

        public MonoBehaviour()
        {
        }

        internal MessageTable messages
        {
            get
            {
                if (m_Messages == null) m_Messages = MessageTable.For(GetType());
                return m_Messages;
            }
        }

        // Runs the enumerator at once up to its first yield, then on from the engine loop.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (!CanStartCoroutine()) return null;
            return StartCoroutineCore(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutineByName(methodName, false, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            return StartCoroutineByName(methodName, true, value);
        }

        private Coroutine StartCoroutineByName(string methodName, bool hasValue, object value)
        {
            MethodInfo method = messages.Find(methodName, hasValue ? 1 : 0);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanStartCoroutine()) return null;
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, BindingFlags.DoNotWrapExceptions, null,
                    hasValue ? new object[] { value } : null, null);
            }
            catch (Exception e)
            {
                Engine.LogException(e);
                return null;
            }
            return StartCoroutineCore(routine, methodName);
        }

        private bool CanStartCoroutine()
        {
            if (m_Destroyed || gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }

        private Coroutine StartCoroutineCore(IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine(this, routine, methodName);
            Engine.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        // Stops the coroutines that were started on this behaviour under that method name.
        public void StopCoroutine(string methodName)
        {
            Engine.StopCoroutines(this, methodName, null, null);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null) return;
            Engine.StopCoroutines(this, null, routine, null);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            Engine.StopCoroutines(this, null, null, routine);
        }

        // Calls the named method once `time` seconds of scaled time have passed.
        public void Invoke(string methodName, float time)
        {
            Engine.s_Invokes.Add(new Engine.InvokeTimer(this, methodName, Time.s_Time + time));
        }
    }
}

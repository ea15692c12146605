// Stand-in for the Unity engine (UnityEngine): the engine loop (not a Unity API). Engine.Frame plays
// one frame; the start in player/ and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class InvokeTimer
        {
            public readonly MonoBehaviour owner;
            public readonly string methodName;
            public readonly double due;
            public bool cancelled;

            public InvokeTimer(MonoBehaviour owner, string methodName, double due)
            {
                this.owner = owner;
                this.methodName = methodName;
                this.due = due;
            }
        }

        private struct DestroyRequest
        {
            public Object target;
            public double due;
        }

        // Everything lives in creation order: that order is the order of Awake/Start/Update calls.
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_Updaters = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_FixedUpdaters = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_LateUpdaters = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_PendingStarts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static bool s_CoroutinesDirty;
        internal static int s_EndOfFramePass;
        internal static readonly List<InvokeTimer> s_Invokes = new List<InvokeTimer>();
        private static readonly List<DestroyRequest> s_DestroyQueue = new List<DestroyRequest>();
        internal static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> s_Rigidbodies = new List<Rigidbody2D>();
        internal static readonly List<Animator> s_Animators = new List<Animator>();
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        // Set when something was destroyed; the registries are compacted at the end of the frame.
        private static bool s_Dirty;
        private static double s_FixedAccumulator;

        // Exceptions thrown by game code that the engine called (logged, then the loop goes on).
        public static int errors { get; private set; }
        public static string lastError { get; private set; }

        // Plays one frame of `unscaledDelta` real seconds.
        public static void Frame(float unscaledDelta = 1f / 60f)
        {
            if (unscaledDelta < 0f) unscaledDelta = 0f;
            Time.BeginFrame(unscaledDelta);
            Input.BeginFrame();
            RunPendingStarts();

            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-7)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    CallAll(s_FixedUpdaters, 1);
                    Physics2D.Step(Time.fixedDeltaTime);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
                RunPendingStarts();
            }

            Time.AdvanceGameTime();
            CallAll(s_Updaters, 0);
            RunCoroutines();
            RunInvokes();
            Animator.AdvanceAll(unscaledDelta);
            CallAll(s_LateUpdaters, 2);
            RunEndOfFrame();
            ProcessDestroyQueue();
            Compact();

            if (Application.s_QuitRequested && !Application.hasQuit)
            {
                Quit();
            }
        }

        // The app loses (true) or regains (false) the focus: OnApplicationPause on active scripts.
        public static void Pause(bool paused)
        {
            MonoBehaviour[] all = s_Behaviours.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                MonoBehaviour b = all[i];
                if (b.m_Destroyed || !b.gameObject.m_ActiveInHierarchy) continue;
                MessageTable table = b.messages;
                if (table.applicationPause == null) continue;
                Messages.Call(b, table.applicationPause, table.applicationPauseTakesBool ? new object[] { paused } : null);
            }
        }

        // A fresh start for the next scene: destroys every object at once (no messages), clears
        // coroutines, timers, input, animator queues, the quit flag, the error count, Time and the
        // device settings. Assets (clips, fonts, ScriptableObjects), PlayerPrefs and WWW.redirects stay.
        public static void Reset()
        {
            for (int i = 0; i < s_GameObjects.Count; i++)
            {
                GameObject go = s_GameObjects[i];
                for (int k = 0; k < go.m_Components.Count; k++)
                {
                    Component c = go.m_Components[k];
                    c.m_Destroyed = true;
                    Behaviour b = c as Behaviour;
                    if ((object)b != null) b.m_EnabledNow = false;
                }
                go.m_Destroyed = true;
                go.m_ActiveInHierarchy = false;
            }
            for (int i = 0; i < s_Coroutines.Count; i++) s_Coroutines[i].m_Finished = true;
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Updaters.Clear();
            s_FixedUpdaters.Clear();
            s_LateUpdaters.Clear();
            s_PendingStarts.Clear();
            s_Coroutines.Clear();
            s_CoroutinesDirty = false;
            s_EndOfFramePass = 0;
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_Colliders.Clear();
            s_Rigidbodies.Clear();
            s_Animators.Clear();
            s_Cameras.Clear();
            s_Dirty = false;
            s_FixedAccumulator = 0;
            Physics2D.ResetContacts();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            errors = 0;
            lastError = null;
        }

        internal static void LogException(Exception e)
        {
            errors++;
            lastError = e.ToString();
            Debug.LogError(lastError);
        }

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static Component CreateComponent(Type type)
        {
            try
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
            catch (MissingMethodException e)
            {
                LogException(e);
                return null;
            }
        }

        internal static void RegisterComponent(Component c)
        {
            c.EngineAttach();
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b == null) return;
            s_Behaviours.Add(b);
            MessageTable table = b.messages;
            if (table.update != null)
            {
                b.m_Update = (Action)Delegate.CreateDelegate(typeof(Action), b, table.update);
                s_Updaters.Add(b);
            }
            if (table.fixedUpdate != null)
            {
                b.m_FixedUpdate = (Action)Delegate.CreateDelegate(typeof(Action), b, table.fixedUpdate);
                s_FixedUpdaters.Add(b);
            }
            if (table.lateUpdate != null)
            {
                b.m_LateUpdate = (Action)Delegate.CreateDelegate(typeof(Action), b, table.lateUpdate);
                s_LateUpdaters.Add(b);
            }
        }

        // Awake (once), then OnEnable if enabled; the object is active in the hierarchy.
        internal static void WakeComponent(Component c)
        {
            if (c.m_Awoken || c.m_Destroyed) return;
            c.m_Awoken = true;
            c.EngineAwake();
            MonoBehaviour b = c as MonoBehaviour;
            if ((object)b != null && b.messages.awake != null)
            {
                Messages.Call(b, b.messages.awake, null);
            }
            Behaviour behaviour = c as Behaviour;
            if ((object)behaviour != null) RefreshEnabled(behaviour);
        }

        // Sends OnEnable or OnDisable when the behaviour's effective state changed.
        internal static void RefreshEnabled(Behaviour b)
        {
            bool should = b.enabled && b.m_Awoken && !b.m_Destroyed && b.gameObject != null && b.gameObject.m_ActiveInHierarchy;
            if (should == b.m_EnabledNow) return;
            b.m_EnabledNow = should;
            MonoBehaviour mb = b as MonoBehaviour;
            if (should)
            {
                b.EngineEnable();
                if ((object)mb != null)
                {
                    if (mb.messages.onEnable != null) Messages.Call(mb, mb.messages.onEnable, null);
                    if (!mb.m_Started && !mb.m_StartQueued && mb.m_EnabledNow)
                    {
                        mb.m_StartQueued = true;
                        s_PendingStarts.Add(mb);
                    }
                }
            }
            else
            {
                b.EngineDisable();
                if ((object)mb != null && mb.messages.onDisable != null) Messages.Call(mb, mb.messages.onDisable, null);
            }
        }

        // Recomputes activeInHierarchy below `go` and delivers Awake/OnEnable/OnDisable; deactivation
        // stops the coroutines of the object's scripts.
        internal static void UpdateActiveTree(GameObject go, bool parentActive)
        {
            bool now = parentActive && go.activeSelf && !go.m_Destroyed;
            if (now == go.m_ActiveInHierarchy) return;
            go.m_ActiveInHierarchy = now;
            Component[] components = go.m_Components.ToArray();
            for (int i = 0; i < components.Length; i++)
            {
                if (go.m_ActiveInHierarchy != now) break;
                Component c = components[i];
                if (c.m_Destroyed) continue;
                if (now && !c.m_Awoken)
                {
                    WakeComponent(c);
                    continue;
                }
                Behaviour b = c as Behaviour;
                if ((object)b != null) RefreshEnabled(b);
                MonoBehaviour mb = c as MonoBehaviour;
                if (!now && (object)mb != null) StopCoroutines(mb, null, null, null);
            }
            Transform[] children = go.transform.m_Children.ToArray();
            for (int i = 0; i < children.Length; i++)
            {
                if ((object)children[i].m_Parent != (object)go.transform) continue;
                UpdateActiveTree(children[i].gameObject, go.m_ActiveInHierarchy);
            }
        }

        private static void RunPendingStarts()
        {
            for (int guard = 0; s_PendingStarts.Count > 0 && guard < 1000; guard++)
            {
                MonoBehaviour[] batch = s_PendingStarts.ToArray();
                s_PendingStarts.Clear();
                for (int i = 0; i < batch.Length; i++)
                {
                    MonoBehaviour b = batch[i];
                    b.m_StartQueued = false;
                    if (b.m_Started || b.m_Destroyed || !b.m_EnabledNow) continue;
                    b.m_Started = true;
                    MethodInfo start = b.messages.start;
                    if (start == null) continue;
                    object result = Messages.Call(b, start, null);
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null) b.StartCoroutine(routine);
                }
            }
        }

        private static void CallAll(List<MonoBehaviour> list, int which)
        {
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = list[i];
                if (!b.m_EnabledNow || !b.m_Started || b.m_Destroyed) continue;
                Action action = which == 0 ? b.m_Update : which == 1 ? b.m_FixedUpdate : b.m_LateUpdate;
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        private static void RunCoroutines()
        {
            int count = s_Coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = s_Coroutines[i];
                if (c.m_Finished) continue;
                if (!c.OwnerAlive)
                {
                    c.Finish();
                    continue;
                }
                if (c.ReadyAfterUpdate()) c.Step();
            }
            CompactCoroutines();
        }

        private static void RunEndOfFrame()
        {
            s_EndOfFramePass++;
            int pass = s_EndOfFramePass;
            int count = s_Coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine c = s_Coroutines[i];
                if (c.m_Finished || c.m_Wait != Coroutine.WaitKind.EndOfFrame || c.m_EndOfFrameTicket >= pass) continue;
                if (!c.OwnerAlive)
                {
                    c.Finish();
                    continue;
                }
                c.Step();
            }
            CompactCoroutines();
        }

        private static void CompactCoroutines()
        {
            if (!s_CoroutinesDirty) return;
            s_CoroutinesDirty = false;
            s_Coroutines.RemoveAll(c => c.m_Finished);
        }

        private static void RunInvokes()
        {
            int count = s_Invokes.Count;
            bool any = false;
            for (int i = 0; i < count; i++)
            {
                InvokeTimer timer = s_Invokes[i];
                if (timer.cancelled)
                {
                    any = true;
                    continue;
                }
                if (timer.owner.m_Destroyed)
                {
                    timer.cancelled = true;
                    any = true;
                    continue;
                }
                if (Time.s_Time < timer.due - 1e-6) continue;
                timer.cancelled = true;
                any = true;
                MethodInfo method = timer.owner.messages.Find(timer.methodName, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + timer.owner.GetType().Name + "." + timer.methodName + " couldn't be called.");
                    continue;
                }
                Messages.Call(timer.owner, method, null);
            }
            if (any) s_Invokes.RemoveAll(t => t.cancelled);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine, Coroutine coroutine)
        {
            for (int i = 0; i < s_Coroutines.Count; i++)
            {
                Coroutine c = s_Coroutines[i];
                if (c.m_Finished || !ReferenceEquals(c.m_Owner, owner)) continue;
                if (methodName != null && c.m_MethodName != methodName) continue;
                if (routine != null && !ReferenceEquals(c.m_Routine, routine)) continue;
                if ((object)coroutine != null && !ReferenceEquals(c, coroutine)) continue;
                c.Finish();
            }
        }

        internal static void QueueDestroy(Object target, float delay)
        {
            if ((object)target == null || target.m_Destroyed) return;
            DestroyRequest request;
            request.target = target;
            request.due = delay > 0f ? Time.s_Time + delay : double.NegativeInfinity;
            s_DestroyQueue.Add(request);
        }

        private static void ProcessDestroyQueue()
        {
            for (int pass = 0; pass < 16 && s_DestroyQueue.Count > 0; pass++)
            {
                List<Object> due = new List<Object>();
                double now = Time.s_Time + 1e-6;
                for (int i = 0; i < s_DestroyQueue.Count; i++)
                {
                    if (s_DestroyQueue[i].due <= now) due.Add(s_DestroyQueue[i].target);
                }
                if (due.Count == 0) return;
                s_DestroyQueue.RemoveAll(r => r.due <= now);
                for (int i = 0; i < due.Count; i++) DestroyNow(due[i]);
            }
        }

        internal static void DestroyNow(Object target)
        {
            if ((object)target == null || target.m_Destroyed) return;
            GameObject go = target as GameObject;
            if ((object)go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (target is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + target.name + "'. Destroy the game object instead.");
                return;
            }
            Component component = target as Component;
            if ((object)component != null)
            {
                DestroyComponent(component, true);
                return;
            }
            target.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject go)
        {
            // OnDisable everywhere below first (as a deactivation would), then OnDestroy.
            UpdateActiveTree(go, false);
            MarkDestroyed(go);
            Transform t = go.transform;
            if ((object)t.m_Parent != null && !t.m_Parent.m_Destroyed) t.LinkParent(null);
        }

        private static void MarkDestroyed(GameObject go)
        {
            if (go.m_Destroyed) return;
            Component[] components = go.m_Components.ToArray();
            for (int i = 0; i < components.Length; i++) DestroyComponent(components[i], false);
            Transform[] children = go.transform.m_Children.ToArray();
            for (int i = 0; i < children.Length; i++) MarkDestroyed(children[i].gameObject);
            go.m_Destroyed = true;
            go.m_ActiveInHierarchy = false;
            s_Dirty = true;
        }

        private static void DestroyComponent(Component c, bool detach)
        {
            if (c.m_Destroyed) return;
            Behaviour b = c as Behaviour;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)b != null && b.m_EnabledNow)
            {
                b.m_EnabledNow = false;
                b.EngineDisable();
                if ((object)mb != null && mb.messages.onDisable != null) Messages.Call(mb, mb.messages.onDisable, null);
            }
            if ((object)mb != null)
            {
                StopCoroutines(mb, null, null, null);
                if (mb.m_Awoken && mb.messages.onDestroy != null) Messages.Call(mb, mb.messages.onDestroy, null);
            }
            c.EngineDestroy();
            c.m_Destroyed = true;
            if (detach && c.gameObject != null) c.gameObject.m_Components.Remove(c);
            s_Dirty = true;
        }

        private static void Compact()
        {
            if (!s_Dirty) return;
            s_Dirty = false;
            s_GameObjects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Updaters.RemoveAll(b => b.m_Destroyed);
            s_FixedUpdaters.RemoveAll(b => b.m_Destroyed);
            s_LateUpdaters.RemoveAll(b => b.m_Destroyed);
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Rigidbodies.RemoveAll(r => r.m_Destroyed);
            s_Animators.RemoveAll(a => a.m_Destroyed);
            s_Cameras.RemoveAll(c => c.m_Destroyed);
        }

        private static void Quit()
        {
            MonoBehaviour[] all = s_Behaviours.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                MonoBehaviour b = all[i];
                if (b.m_Destroyed || !b.gameObject.m_ActiveInHierarchy || b.messages.applicationQuit == null) continue;
                Messages.Call(b, b.messages.applicationQuit, null);
            }
            PlayerPrefs.Save();
            Application.hasQuit = true;
        }

        // Live components (and GameObjects) of that type on objects active in the hierarchy.
        internal static List<Object> FindObjects(Type type)
        {
            List<Object> result = new List<Object>();
            int count = s_GameObjects.Count;
            for (int i = 0; i < count; i++)
            {
                GameObject go = s_GameObjects[i];
                if (go.m_Destroyed || !go.m_ActiveInHierarchy) continue;
                if (type.IsInstanceOfType(go)) result.Add(go);
                for (int k = 0; k < go.m_Components.Count; k++)
                {
                    Component c = go.m_Components[k];
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) result.Add(c);
                }
            }
            return result;
        }
    }
}

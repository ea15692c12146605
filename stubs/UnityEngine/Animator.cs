// Stand-in for the Unity engine (UnityEngine): Animator. SetTrigger records the trigger; when the
// scene gave the animator an event name, the "clip" ends clipLength unscaled seconds later and the
// animation event calls that method on the object (SendMessage).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in extra (set by the scene): the method the end-of-clip animation event calls.
        public string eventName;
        // Stand-in extra (set by the scene): seconds of unscaled time from SetTrigger to the event.
        public float clipLength = 0.25f;

        private struct PendingEvent
        {
            public float remaining;
            public int pass;
        }

        private static int s_Pass;

        private readonly List<string> m_Triggers = new List<string>();
        // The pending events, in the order of the SetTrigger calls.
        private readonly List<PendingEvent> m_Pending = new List<PendingEvent>();

        // Stand-in extra: the last trigger set.
        public string lastTrigger { get; private set; }

        // Stand-in extra: every trigger set since the animator was created, in order.
        public List<string> triggers
        {
            get { return m_Triggers; }
        }

        // Stand-in extra: true while an animation event is pending.
        public bool isPlaying
        {
            get { return m_Pending.Count > 0; }
        }

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            m_Triggers.Add(name);
            if (string.IsNullOrEmpty(eventName)) return;
            PendingEvent e;
            e.remaining = clipLength;
            e.pass = s_Pass;
            m_Pending.Add(e);
        }

        internal override void EngineAttach()
        {
            Engine.s_Animators.Add(this);
        }

        internal override void EngineDestroy()
        {
            m_Pending.Clear();
        }

        // Advances the pending events by the frame's unscaled time (so they also run at timeScale 0)
        // and fires the due ones in order. Events scheduled during this pass wait for the next one.
        internal static void AdvanceAll(float unscaledDelta)
        {
            s_Pass++;
            List<Animator> animators = Engine.s_Animators;
            int count = animators.Count;
            for (int i = 0; i < count; i++)
            {
                Animator a = animators[i];
                if (a.m_Pending.Count > 0 && !a.m_Destroyed) a.Advance(unscaledDelta);
            }
        }

        private void Advance(float delta)
        {
            for (int i = 0; i < m_Pending.Count; i++)
            {
                PendingEvent e = m_Pending[i];
                if (e.pass >= s_Pass) continue;
                e.remaining -= delta;
                m_Pending[i] = e;
            }
            while (m_Pending.Count > 0 && m_Pending[0].pass < s_Pass && m_Pending[0].remaining <= 1e-5f && !m_Destroyed)
            {
                m_Pending.RemoveAt(0);
                if (gameObject.activeInHierarchy)
                {
                    gameObject.SendMessage(eventName, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    Debug.LogWarning("Animator on inactive '" + name + "': event " + eventName + " dropped");
                }
            }
        }
    }
}

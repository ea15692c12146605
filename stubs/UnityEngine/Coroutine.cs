// Stand-in for the Unity engine (UnityEngine): coroutines and the values they yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    // Resumes the coroutine once that many seconds of scaled game time have passed.
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    // Resumes the coroutine at the end of the current frame.
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Yielded as a nested routine: the coroutine waits while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            NextFrame,
            Seconds,
            EndOfFrame,
            Coroutine
        }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly string m_MethodName;
        // The running routine and the nested routines it waits on; the innermost is last.
        private readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal bool m_Finished;
        private bool m_Running;
        internal WaitKind m_Wait;
        internal int m_YieldFrame;
        internal double m_ResumeTime;
        internal Coroutine m_WaitFor;
        internal int m_EndOfFrameTicket;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_MethodName = methodName;
            m_Stack.Add(routine);
        }

        internal bool OwnerAlive
        {
            get { return !m_Owner.m_Destroyed && m_Owner.gameObject != null && m_Owner.gameObject.m_ActiveInHierarchy; }
        }

        internal void Finish()
        {
            if (m_Finished) return;
            m_Finished = true;
            m_Stack.Clear();
            Engine.s_CoroutinesDirty = true;
        }

        // Advances the routine up to its next yield and records what it waits for.
        internal void Step()
        {
            if (m_Running || m_Finished) return;
            m_Running = true;
            try
            {
                while (!m_Finished)
                {
                    IEnumerator top = m_Stack[m_Stack.Count - 1];
                    bool more;
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Engine.LogException(e);
                        Finish();
                        return;
                    }
                    if (m_Finished) return;
                    if (!more)
                    {
                        m_Stack.RemoveAt(m_Stack.Count - 1);
                        if (m_Stack.Count == 0)
                        {
                            Finish();
                            return;
                        }
                        continue;
                    }
                    object yielded = top.Current;
                    m_YieldFrame = Time.frameCount;
                    m_WaitFor = null;
                    if (yielded == null)
                    {
                        m_Wait = WaitKind.NextFrame;
                        return;
                    }
                    WaitForSeconds seconds = yielded as WaitForSeconds;
                    if (seconds != null)
                    {
                        m_Wait = WaitKind.Seconds;
                        m_ResumeTime = Time.s_Time + seconds.m_Seconds;
                        return;
                    }
                    if (yielded is WaitForEndOfFrame)
                    {
                        m_Wait = WaitKind.EndOfFrame;
                        m_EndOfFrameTicket = Engine.s_EndOfFramePass;
                        return;
                    }
                    Coroutine other = yielded as Coroutine;
                    if (other != null)
                    {
                        m_Wait = WaitKind.Coroutine;
                        m_WaitFor = other;
                        return;
                    }
                    IEnumerator nested = yielded as IEnumerator;
                    if (nested != null)
                    {
                        // A nested routine (or a CustomYieldInstruction) runs at once, inside this coroutine.
                        m_Stack.Add(nested);
                        continue;
                    }
                    // Any other value (a number, a Ping, ...) waits for the next frame.
                    m_Wait = WaitKind.NextFrame;
                    return;
                }
            }
            finally
            {
                m_Running = false;
            }
        }

        // Whether the routine should resume in the engine's coroutine pass of this frame.
        internal bool ReadyAfterUpdate()
        {
            if (m_YieldFrame >= Time.frameCount) return false;
            switch (m_Wait)
            {
                case WaitKind.NextFrame:
                    return true;
                case WaitKind.Seconds:
                    return Time.s_Time >= m_ResumeTime - 1e-6;
                case WaitKind.Coroutine:
                    return m_WaitFor.m_Finished;
                default:
                    return false;
            }
        }
    }
}

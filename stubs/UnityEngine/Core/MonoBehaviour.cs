// Stand-in for UnityEngine.MonoBehaviour, Coroutine, YieldInstruction and WaitForSeconds (Unity engine, not rebuilt here).
using System.Collections;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Base class of scripts. Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy are found
    /// by name (any access level) and called by the EngineLoop.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;
        internal bool m_InLoop;
        private CancellationTokenSource m_DestroyCts;

        public MonoBehaviour()
        {
        }

        /// <summary>Cancelled when the behaviour is destroyed.</summary>
        public CancellationToken destroyCancellationToken
        {
            get
            {
                if (m_DestroyCts == null)
                {
                    m_DestroyCts = new CancellationTokenSource();
                    if (m_Destroyed)
                    {
                        m_DestroyCts.Cancel();
                    }
                }
                return m_DestroyCts.Token;
            }
        }

        internal void CancelDestroyToken() => m_DestroyCts?.Cancel();

        /// <summary>Runs the routine at once up to its first yield, then once per frame as it asks.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutine(routine);

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>Base class of the values a coroutine can yield to wait.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly System.Collections.Generic.List<IEnumerator> m_Stack = new System.Collections.Generic.List<IEnumerator>();
        internal bool m_Done;
        internal int m_YieldFrame;
        internal float m_ResumeTime;
        internal Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Add(routine);
        }
    }

    /// <summary>Waits the given number of seconds of engine time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }
}

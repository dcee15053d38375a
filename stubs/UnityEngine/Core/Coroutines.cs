// Stand-in for the engine's coroutine types (UnityEngine): Coroutine and the yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind
        {
            Frame,
            FixedUpdate,
            EndOfFrame
        }

        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal bool done;
        private WaitKind kind;
        private int readyFrame;
        private float resumeAt;
        private Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal void SetWait(object y)
        {
            kind = y is WaitForFixedUpdate ? WaitKind.FixedUpdate : y is WaitForEndOfFrame ? WaitKind.EndOfFrame : WaitKind.Frame;
            readyFrame = Time.frameCount + 1;
            resumeAt = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
            waitFor = y as Coroutine;
        }

        internal bool IsReady(WaitKind phase)
        {
            if (phase != kind)
            {
                return false;
            }
            if (kind != WaitKind.Frame)
            {
                return true;
            }
            return Time.frameCount >= readyFrame && Time.time >= resumeAt && (waitFor == null || waitFor.done);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Waits while keepWaiting is true; runs as a nested enumerator, one check per frame.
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

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float until = -1f;

        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f)
                {
                    until = Time.realtimeSinceStartup + waitTime;
                }
                if (Time.realtimeSinceStartup < until)
                {
                    return true;
                }
                until = -1f;
                return false;
            }
        }
    }
}

// Stand-in for Unity's coroutines and yield instructions: a coroutine runs to its first yield at
// once, then resumes in the frame loop's phase that its yield names.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal enum Phase { FixedUpdate, Update, EndOfFrame }

        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        float resumeTime;
        internal string methodName;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            Engine.coroutines.Add(this);
        }

        internal bool Runs(IEnumerator routine) => stack.Contains(routine);

        internal void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
            owner.coroutines.Remove(this);
        }

        internal bool ReadyIn(Phase phase)
        {
            switch (waitingFor)
            {
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.FixedUpdate;
                case WaitForSeconds _: return phase == Phase.Update && Time.time >= resumeTime;
                case CustomYieldInstruction c: return phase == Phase.Update && !c.keepWaiting;
                case Coroutine c: return phase == Phase.Update && c.done;
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                default: return phase == Phase.Update;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                if (owner.destroyed) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e); Stop(); return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waitingFor = current;
                if (current is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                return;
            }
        }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }
    public sealed partial class WaitForFixedUpdate : YieldInstruction { }

    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public partial class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float end = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (end < 0f) end = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < end) return true;
                end = -1f;
                return false;
            }
        }
        public override void Reset() => end = -1f;
    }

    public partial class AsyncOperation : YieldInstruction
    {
        internal bool doneField;
        internal float progressField;
        public bool isDone => doneField;
        /// <summary>
        /// Complete does not read this flag; in Unity a scene load with it false holds isDone false
        /// and progress at 0.9 until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Complete() { doneField = true; progressField = 1f; completed?.Invoke(this); }
    }
}

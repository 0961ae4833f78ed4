// Stand-in for Unity's main-thread synchronization context: the rest of an async method after an
// await (Task.Delay...) runs on the frame loop, at the start of a frame, as in Unity, not on a
// worker thread. Reset drops what a forgotten world left waiting.
using System.Collections.Concurrent;
using System.Threading;

namespace UnityEngine
{
    public static partial class Engine
    {
        sealed class MainThreadContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback call, object state)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));
        }

        static readonly MainThreadContext mainThread = new MainThreadContext();

        static void RunPosted(bool drop = false)
        {
            SynchronizationContext.SetSynchronizationContext(mainThread);
            int n = mainThread.posted.Count;
            for (int i = 0; i < n && mainThread.posted.TryDequeue(out var p); i++)
                if (!drop) Guard(() => p.call(p.state));
        }
    }
}

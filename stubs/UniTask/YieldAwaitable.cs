// Stand-in for Cysharp.Threading.Tasks.YieldAwaitable (UniTask): continues in the given stage of the next frame.
using System;
using System.Runtime.CompilerServices;
using StandIn;

namespace Cysharp.Threading.Tasks
{
    public readonly struct YieldAwaitable
    {
        private readonly PlayerLoopTiming timing;

        public YieldAwaitable(PlayerLoopTiming timing)
        {
            this.timing = timing;
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(timing);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly PlayerLoopTiming timing;

            public Awaiter(PlayerLoopTiming timing)
            {
                this.timing = timing;
            }

            public bool IsCompleted
            {
                get { return false; }
            }

            public void GetResult()
            {
            }

            public void OnCompleted(Action continuation)
            {
                UnsafeOnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                Engine.Enqueue(FrameWait.ToFrameTiming(timing), continuation);
            }
        }
    }
}

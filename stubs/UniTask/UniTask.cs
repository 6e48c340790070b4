// Stand-in for Cysharp.Threading.Tasks.UniTask (UniTask): awaitable waits completed by the frame loop.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using StandIn;

namespace Cysharp.Threading.Tasks
{
    public readonly struct UniTask
    {
        private readonly FrameWait wait;

        private UniTask(FrameWait wait)
        {
            this.wait = wait;
        }

        public Awaiter GetAwaiter()
        {
            return new Awaiter(wait);
        }

        // Completes in the first frame (at the given timing) in which the predicate is true; already true completes at once.
        public static UniTask WaitUntil(Func<bool> predicate, PlayerLoopTiming timing = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default(CancellationToken), bool cancelImmediately = false)
        {
            if (predicate == null)
            {
                throw new ArgumentNullException(nameof(predicate));
            }
            // cancelImmediately is ignored, so a token cancelled later ends the wait only at its
            // next frame check, whereas UniTask with cancelImmediately true cancels as soon as the
            // token fires.
            if (!cancellationToken.IsCancellationRequested && predicate())
            {
                return default(UniTask);
            }
            return new UniTask(new FrameWait(timing, predicate, cancellationToken));
        }

        // Completes in the first later frame at which the summed Time.deltaTime reaches the delay.
        public static UniTask Delay(int millisecondsDelay, bool ignoreTimeScale = false,
            PlayerLoopTiming delayTiming = PlayerLoopTiming.Update,
            CancellationToken cancellationToken = default(CancellationToken), bool cancelImmediately = false)
        {
            if (millisecondsDelay < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(millisecondsDelay), "Delay does not allow minus delayTimeSpan.");
            }
            // ignoreTimeScale is ignored: the wait always sums the scaled Time.deltaTime, whereas
            // UniTask counts unscaled time when ignoreTimeScale is true.
            float seconds = millisecondsDelay / 1000f;
            float elapsed = 0f;
            return new UniTask(new FrameWait(delayTiming, () =>
            {
                elapsed += UnityEngine.Time.deltaTime;
                return elapsed >= seconds;
            }, cancellationToken));
        }

        public static YieldAwaitable Yield()
        {
            return new YieldAwaitable(PlayerLoopTiming.Update);
        }

        public static YieldAwaitable Yield(PlayerLoopTiming timing)
        {
            return new YieldAwaitable(timing);
        }

        public readonly struct Awaiter : ICriticalNotifyCompletion
        {
            private readonly FrameWait wait;

            internal Awaiter(FrameWait wait)
            {
                this.wait = wait;
            }

            public bool IsCompleted
            {
                get { return wait == null || wait.IsCompleted; }
            }

            public void GetResult()
            {
                wait?.GetResult();
            }

            public void OnCompleted(Action continuation)
            {
                UnsafeOnCompleted(continuation);
            }

            public void UnsafeOnCompleted(Action continuation)
            {
                if (wait == null)
                {
                    continuation();
                    return;
                }
                wait.OnCompleted(continuation);
            }
        }
    }
}

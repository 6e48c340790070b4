// Stand-in helper for UniTask (Cysharp): a pending wait that the frame loop checks once per frame until it completes.
using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace StandIn
{
    internal sealed class FrameWait
    {
        private readonly FrameTiming timing;
        private readonly Func<bool> isDone;
        private readonly CancellationToken cancellationToken;
        private Action continuation;
        private ExceptionDispatchInfo error;

        // Starts checking at once: the first check runs in the given stage of the next frame.
        internal FrameWait(PlayerLoopTiming timing, Func<bool> isDone, CancellationToken cancellationToken)
        {
            this.timing = ToFrameTiming(timing);
            this.isDone = isDone;
            this.cancellationToken = cancellationToken;
            if (cancellationToken.IsCancellationRequested)
            {
                Fail(new OperationCanceledException(cancellationToken));
                return;
            }
            Engine.Enqueue(this.timing, Check);
        }

        internal bool IsCompleted { get; private set; }

        internal void GetResult()
        {
            if (!IsCompleted)
            {
                throw new InvalidOperationException("The UniTask has not completed yet; await it instead.");
            }
            error?.Throw();
        }

        internal void OnCompleted(Action next)
        {
            if (IsCompleted)
            {
                next();
                return;
            }
            continuation += next;
        }

        /// <summary>
        /// Only two stages are used: each late timing runs at LastPostLateUpdate and every other
        /// timing runs at Update, whereas UniTask runs each PlayerLoopTiming in its own player loop
        /// stage.
        /// </summary>
        internal static FrameTiming ToFrameTiming(PlayerLoopTiming timing)
        {
            switch (timing)
            {
                case PlayerLoopTiming.PreLateUpdate:
                case PlayerLoopTiming.LastPreLateUpdate:
                case PlayerLoopTiming.PostLateUpdate:
                case PlayerLoopTiming.LastPostLateUpdate:
                    return FrameTiming.LastPostLateUpdate;
                default:
                    return FrameTiming.Update;
            }
        }

        private void Check()
        {
            if (IsCompleted)
            {
                return;
            }
            if (cancellationToken.IsCancellationRequested)
            {
                Fail(new OperationCanceledException(cancellationToken));
                return;
            }
            bool done;
            try
            {
                done = isDone();
            }
            catch (Exception e)
            {
                Fail(e);
                return;
            }
            if (done)
            {
                Complete();
            }
            else
            {
                Engine.Enqueue(timing, Check);
            }
        }

        private void Fail(Exception e)
        {
            error = ExceptionDispatchInfo.Capture(e);
            Complete();
        }

        private void Complete()
        {
            IsCompleted = true;
            Action next = continuation;
            continuation = null;
            next?.Invoke();
        }
    }
}

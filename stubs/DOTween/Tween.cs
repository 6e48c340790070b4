// Stand-in for DG.Tweening.Tween (DOTween): a tween's state, playback and callbacks, advanced by the frame.
using System;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal Ease easeType = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal bool active = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool isSequenced;
        internal bool startupDone;
        internal float position;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        internal abstract float Duration { get; }

        // Captures the start values the first time the tween runs.
        internal virtual void Startup()
        {
        }

        // Sets the tweened value(s) for the given time since the start (0..Duration).
        internal abstract void Apply(float time);

        // True when the tween's target has been destroyed (DOTween's safe mode then kills it).
        internal virtual bool TargetGone
        {
            get { return false; }
        }

        // One frame of a tween that is not inside a sequence.
        internal void Advance(float deltaTime)
        {
            if (!active || !isPlaying)
            {
                return;
            }
            try
            {
                if (TargetGone)
                {
                    Kill(false);
                    return;
                }
                if (!startupDone)
                {
                    startupDone = true;
                    Startup();
                }
                position = Math.Min(position + deltaTime, Duration);
                Apply(position);
                if (position >= Duration)
                {
                    isComplete = true;
                    isPlaying = false;
                    onComplete?.Invoke();
                    Kill(false);
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogWarning("DOTween: an error inside a tween was caught and the tween killed: " + e);
                active = false;
                isPlaying = false;
            }
        }

        internal void Kill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete && !isComplete)
            {
                if (!startupDone)
                {
                    startupDone = true;
                    Startup();
                }
                position = Duration;
                Apply(position);
                isComplete = true;
                onComplete?.Invoke();
            }
            active = false;
            isPlaying = false;
            KillNested();
            onKill?.Invoke();
        }

        internal virtual void KillNested()
        {
        }
    }
}

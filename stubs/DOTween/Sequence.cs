// Stand-in for DG.Tweening.Sequence (DOTween): tweens played one after another as one tween.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private readonly List<float> startTimes = new List<float>();
        private float duration;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal void Append(Tween tween)
        {
            if (tween == null || !tween.active || tween.isSequenced || tween == this)
            {
                return;
            }
            tween.isSequenced = true;
            tween.isPlaying = false;
            TweenManager.Remove(tween);
            children.Add(tween);
            startTimes.Add(duration);
            duration += tween.Duration;
        }

        internal override bool TargetGone
        {
            get
            {
                foreach (Tween child in children)
                {
                    if (child.TargetGone)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal override void Apply(float time)
        {
            float sequenceTime = EaseCurve.Evaluate(easeType, time, duration) * duration;
            for (int i = 0; i < children.Count; i++)
            {
                Tween child = children[i];
                float start = startTimes[i];
                if (!child.active || sequenceTime < start)
                {
                    continue;
                }
                if (!child.startupDone)
                {
                    child.startupDone = true;
                    child.Startup();
                }
                float local = System.Math.Min(sequenceTime - start, child.Duration);
                child.position = local;
                child.Apply(local);
                if (local >= child.Duration && !child.isComplete)
                {
                    child.isComplete = true;
                    child.onComplete?.Invoke();
                }
            }
        }

        internal override void KillNested()
        {
            foreach (Tween child in children)
            {
                child.active = false;
                child.isPlaying = false;
            }
        }
    }
}

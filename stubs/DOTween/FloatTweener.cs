// Stand-in helper for DOTween's float tweens (DOVirtual.Float, DOMoveY, DOLocalMoveY): eases a float from a start to an end value.
using System;

namespace DG.Tweening
{
    internal sealed class FloatTweener : Tweener
    {
        private readonly Func<float> getStart;
        private readonly float endValue;
        private readonly float duration;
        private readonly Action<float> setter;
        private readonly UnityEngine.Object target;
        private float startValue;

        // getStart is read when the tween starts running; target (optional) stops the tween once destroyed.
        internal FloatTweener(Func<float> getStart, float endValue, float duration, Action<float> setter, UnityEngine.Object target)
        {
            this.getStart = getStart;
            this.endValue = endValue;
            this.duration = Math.Max(0f, duration);
            this.setter = setter;
            this.target = target;
        }

        internal override float Duration
        {
            get { return duration; }
        }

        internal override bool TargetGone
        {
            get { return (object)target != null && target == null; }
        }

        internal override void Startup()
        {
            startValue = getStart();
        }

        internal override void Apply(float time)
        {
            float ratio = EaseCurve.Evaluate(easeType, time, duration);
            setter(startValue + (endValue - startValue) * ratio);
        }
    }
}

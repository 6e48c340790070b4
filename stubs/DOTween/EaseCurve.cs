// Stand-in helper for DOTween's easing: maps elapsed time to the 0..1 progress of each Ease.
using System;

namespace DG.Tweening
{
    internal static class EaseCurve
    {
        internal static float Evaluate(Ease ease, float time, float duration)
        {
            if (duration <= 0f)
            {
                return 1f;
            }
            float t = Math.Clamp(time / duration, 0f, 1f);
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * Math.PI / 2.0);
                case Ease.OutSine:
                    return (float)Math.Sin(t * Math.PI / 2.0);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad:
                    return t * t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.InOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
                default:
                    // OutQuad, and Unset (DOTween's default ease is OutQuad).
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }
}

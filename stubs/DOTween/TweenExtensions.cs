// Stand-in for DG.Tweening.TweenExtensions (DOTween): controlling a running tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null && t.active && !t.isSequenced && !t.isComplete)
            {
                t.isPlaying = true;
            }
            return t;
        }

        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active && t.isPlaying;
        }

        // Stops the tween (a nested tween is controlled by its sequence and is left alone, as in DOTween).
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.isSequenced)
            {
                return;
            }
            t.Kill(complete);
            TweenManager.Remove(t);
        }
    }
}

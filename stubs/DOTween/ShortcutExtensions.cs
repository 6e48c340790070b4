// Stand-in for DG.Tweening.ShortcutExtensions (DOTween): Transform movement tweens.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Moves the world position's y to endValue.
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(() => target.position.y, endValue, duration, value =>
            {
                Vector3 position = target.position;
                position.y = snapping ? Mathf.Round(value) : value;
                target.position = position;
            }, target);
        }

        // Moves the local position's y to endValue.
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new FloatTweener(() => target.localPosition.y, endValue, duration, value =>
            {
                Vector3 position = target.localPosition;
                position.y = snapping ? Mathf.Round(value) : value;
                target.localPosition = position;
            }, target);
        }
    }
}

// Stand-in for DG.Tweening.DOVirtual (DOTween): tweens a plain value and reports it to a callback.
namespace DG.Tweening
{
    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return new FloatTweener(() => from, to, duration, value => onVirtualUpdate(value), null);
        }
    }
}

// Stand-in for DG.Tweening.DOTween (DOTween): creates sequences.
namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }
}

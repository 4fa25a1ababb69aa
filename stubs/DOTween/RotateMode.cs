// Stand-in for DOTween's RotateMode: Fast takes the shortest way, FastBeyond360 turns through the full euler difference.
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }
}

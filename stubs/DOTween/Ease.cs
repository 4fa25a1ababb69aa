// Stand-in for DOTween's Ease: the curves src uses, and OutQuad, DOTween's default.
namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear,
        InExpo,
        OutCubic
    }
}

// Stand-in for DOTween's LoopType: Restart goes back to the start each loop, Yoyo runs back and forth.
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }
}

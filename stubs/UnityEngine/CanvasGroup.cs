// Stand-in for UnityEngine's CanvasGroup: the group alpha of a UI branch.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }
}

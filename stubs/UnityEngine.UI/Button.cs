// Stand-in for UnityEngine.UI's Button: a clickable UI element (the game routes its clicks through EventTriggerListener).
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
    }
}

// Stand-in for UnityEngine.UI's InputField: the typed text and the placeholder shown while it is empty.
namespace UnityEngine.UI
{
    public class InputField : MonoBehaviour
    {
        public string text = "";
        Graphic shown;

        // As a finished prefab has it: a "Placeholder" child carrying a Text.
        public Graphic placeholder
        {
            get
            {
                if (shown == null)
                {
                    GameObject go = new GameObject("Placeholder");
                    go.transform.SetParent(transform, false);
                    shown = go.AddComponent<Text>();
                }
                return shown;
            }
        }
    }
}

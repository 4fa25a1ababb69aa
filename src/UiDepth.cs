using UnityEngine;

/// <summary>
/// Draw order of the UI panels: a panel that opens is drawn in front of the others.
/// </summary>
public class UiDepth : MonoBehaviour
{
    public static UiDepth self;

    void Awake()
    {
        self = this;
    }

    public void SetPanelDepthOrder(GameObject panel)
    {
        panel.transform.SetAsLastSibling();
    }

    // A closing panel leaves the others in their order; nothing to undo.
    public void RemovePanelDepthOrder()
    {
    }
}

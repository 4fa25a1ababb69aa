using UnityEngine;

/// <summary>
/// The red-packet gift button of the chapter screen; it shows when the gift box allows it.
/// </summary>
public class BtnYSQ : MonoBehaviour
{
    public bool beShowYSQBtn
    {
        get { return ShowGiftBox.self.beShowGiftYSQBtn(); }
    }
}

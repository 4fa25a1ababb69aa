using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A buy button that shows its price: the currency's icon and the amount.
/// </summary>
public class ShowCostBtn : MonoBehaviour
{
    public Image costImg;
    public Text costTX;

    [System.NonSerialized]
    public Constant.T_IitemType costType;
    [System.NonSerialized]
    public int costNum;

    public void setShowBtn(Constant.T_IitemType type, int num)
    {
        costType = type;
        costNum = num;
        costImg.sprite = Constant.self.GetItemIcon(type);
        costTX.text = num.ToString();
    }
}

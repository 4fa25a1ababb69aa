using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The role's name and, for a tank, its star rank.
/// </summary>
public class SortCompent : MonoBehaviour
{
    public Text nameTX;
    public Image starImg;

    public void showSort(RoleType roleType, int roleI)
    {
        if (roleType == RoleType.T_Tank)
        {
            nameTX.text = Constant.self.tankNamesStr[roleI];
            starImg.sprite = Constant.self.starLvImg[RoleCostData.self.tankProperty[roleI].starLv];
        }
        else
        {
            nameTX.text = Constant.self.planeNamesStr[roleI];
        }
    }
}

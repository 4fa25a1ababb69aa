using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A goal panel's role: its name, level and health, and the buttons for it.
/// </summary>
public class PushRoleShow : MonoBehaviour
{
    public RoleType roleType;
    public Text roleName;
    public Text roleLv;
    public Text roleHp;
    public PushBtnContrl pushBtnContrl;

    public void showRole(int roleI)
    {
        Data.SavePlayer sp = roleType == RoleType.T_Tank ? Data.self._savePlayers[roleI] : Data.self._saveFollowC[roleI];
        roleName.text = roleType == RoleType.T_Tank ? Constant.self.tankNamesStr[roleI] : Constant.self.planeNamesStr[roleI];
        roleLv.text = "Lv." + (int)sp.level;
        roleHp.text = (int)sp.Hp + "/" + (int)sp.MaxHp;
        pushBtnContrl.showBtn(roleType, roleI);
    }
}

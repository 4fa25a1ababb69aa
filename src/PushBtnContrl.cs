/*
 * Picks which single role button to show from the role's save and remembers the role. The buttons
 * either unlock in place or open the repair and upgrade panels.
 */
using UnityEngine;

/// <summary>
/// Unlock when the role is locked, repair when it is hurt, upgrade otherwise (below the top level).
/// </summary>
public class PushBtnContrl : MonoBehaviour
{
    public GameObject btnUnLockTF;
    public GameObject btnRepairTF;
    public GameObject btnUpLvTF;
    RoleType roleType;
    int roleI;

    public void showBtn(RoleType roleType, int roleI)
    {
        this.roleType = roleType;
        this.roleI = roleI;
        Data.SavePlayer sp = roleType == RoleType.T_Tank ? Data.self._savePlayers[roleI] : Data.self._saveFollowC[roleI];
        bool locked = sp.level <= 0;
        bool hurt = !locked && sp.Hp < sp.MaxHp;
        btnUnLockTF.SetActive(locked);
        btnRepairTF.SetActive(hurt);
        // A role at full health and MaxLevel shows no button.
        btnUpLvTF.SetActive(!locked && !hurt && sp.level < RoleCostData.self.MaxLevel);
    }

    public void BtnUnLock()
    {
        // On success the buttons are recomputed for the stored role; failure does nothing.
        Data.self.unLockGameRoleBuy(roleType, roleI, () =>
        {
            showBtn(roleType, roleI);
        }, () => { });
    }

    public void BtnRepair()
    {
        PanelRepairTips.OpenPanel(roleType, roleI);
    }

    public void BtnUpLv()
    {
        PanelUpdate.OpenPanel(roleType, roleI, false);
    }
}

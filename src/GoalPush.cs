using UnityEngine;

/// <summary>
/// The role shown on a goal panel, with the button that it needs next (unlock, upgrade or repair).
/// </summary>
public class GoalPush : MonoBehaviour
{
    public PushRoleShow pushRoleShow;

    public void showPushDetails()
    {
        pushRoleShow.showRole(pushRoleShow.roleType == RoleType.T_Tank ? Data.self.curPlayerI : Data.self.curFollowCI);
    }
}

/*
 * Fills the three texts for one tank or plane from its saved level and HP and its property table;
 * max HP and attack grow linearly with level.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The upgrade screen's property list: level, HP (saved / max at that level) and attack.
/// </summary>
public class PropertyDetials : MonoBehaviour
{
    public Text levelTX;
    public Text hpTX;
    public Text attackTX;

    public void showDetials(RoleType roleType, int roleI)
    {
        Data.PlayerProperty property = roleType == RoleType.T_Tank ? Data.self.PlayerPropertys[roleI] : Data.self.FollowCPropertys[roleI];
        Data.SavePlayer save = roleType == RoleType.T_Tank ? Data.self._savePlayers[roleI] : Data.self._saveFollowC[roleI];
        int level = save.level;
        levelTX.text = "Lv." + level;
        // Each part is truncated to int before summing: BaseHp 100 with HpAddWithLevel 20 at level
        // 3 shows a max of 160.
        hpTX.text = (int)save.Hp + "/" + ((int)property.BaseHp + (int)property.HpAddWithLevel * level);
        attackTX.text = ((int)property.BaseDamage + (int)property.DamageAddWithLevel * level).ToString();
    }
}

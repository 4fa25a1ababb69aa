/*
 * Shows a tip with a wave countdown and a role sprite during endless play; Update hides the
 * animator object once its layer-0 clip ends.
 */
using UnityEngine;
using UnityEngine.UI;
public class TipRewardRole : MonoBehaviour
{
    public Animator tipRewardRoleAni;
    public SpriteNumber waveNum;
    public Image roleIMG;
    public Sprite[] rewardRoleIMG;
    bool beShowAni;
    RoleType roleType;
    int roleI;
    void Update()
    {
        if (tipRewardRoleAni.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f)
        {
            beShowAni = false;
            tipRewardRoleAni.gameObject.SetActive(false);
        }
    }
    public void SetShowTipRewardRole()
    {
        var curWave = EndLessModeMgr.Instance.waveNum;
        // While _saveFollowC[1] is at level 0 or below, even waves 2 to 8 show the first sprite.
        // After that, if _savePlayers[4] is at level 0 or below, even waves 12 to 18 show the
        // second.
        if ((int)Data.self._saveFollowC[1].level <= 0)
        {
            switch (curWave)
            {
                case 2:
                case 4:
                case 6:
                case 8:
                    // Counts down to wave 10, so wave 6 shows 4; any other wave leaves the tip
                    // unchanged.
                    waveNum.setNumber(10 - curWave);
                    gameObject.SetActive(true);
                    tipRewardRoleAni.gameObject.SetActive(true);

                    roleIMG.sprite = rewardRoleIMG[0];

                    break;
            }
        }
        else if ((int)Data.self._savePlayers[4].level <= 0)
        {
            switch (curWave)
            {
                case 12:
                case 14:
                case 16:
                case 18:
                    waveNum.setNumber(20 - curWave);
                    gameObject.SetActive(true);
                    tipRewardRoleAni.gameObject.SetActive(true);

                    roleIMG.sprite = rewardRoleIMG[1];

                    break;
            }
        }
    }
}

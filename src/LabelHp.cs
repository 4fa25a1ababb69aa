/*
 * Draws a health bar with an instant front fill, a trailing back fill and a percentage label.
 * ShowHp sets the front fill and text at once, while Update lowers the back fill by 5 health per
 * frame until it meets the current value.
 */
using UnityEngine;
using UnityEngine.UI;
public class LabelHp : MonoBehaviour
{
    public Image hpImg;
    public Text hpNum;
    public Image hpBackImg;
    float lastHp;
    float maxHp;
    float curHp;

    void OnEnable()
    {
        if (hpImg)
        {
            hpImg.fillAmount = 1;
        }
        if (hpBackImg)
        {
            hpBackImg.fillAmount = 1;
        }
        if (hpNum)
        {
            hpNum.text = 100 + "%";
        }
        // -1 means nothing has been shown yet, so Update idles until ShowHp seeds the trail with
        // the first value.
        lastHp = -1;
    }
    void Update()
    {
        if (lastHp != -1 && lastHp != curHp)
        {
            lastHp -= 5;
            if (lastHp < 0)
            {
                lastHp = 0;
            }
            if (lastHp < curHp)
            {
                lastHp = curHp;
            }
            ShowHp(curHp, maxHp);
        }
    }
    public void ShowHp(float curHp, float maxHp)
    {
        if (lastHp == -1)
        {
            lastHp = curHp;
        }
        this.curHp = curHp;
        this.maxHp = maxHp;
        var fillAmount = curHp / maxHp;
        // Example: 1 of 500 health gives 0.002, which is raised to 0.005 so a non-zero value keeps
        // a visible sliver.
        if (curHp != 0 && fillAmount < 0.005f)
        {
            fillAmount = 0.005f;
        }
        if (hpImg)
        {
            hpImg.fillAmount = fillAmount;
        }
        if (hpBackImg)
        {
            hpBackImg.fillAmount = lastHp / maxHp;
        }
        if (hpNum)
        {
            hpNum.text = (int)(curHp / maxHp * 100) + "%";
        }
    }
}

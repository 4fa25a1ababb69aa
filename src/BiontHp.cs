/*
 * Draws a health bar on the UI layer for a creature in the world. setFatherTF binds the bar to a
 * Biont, a height offset and a warning ratio. Each Update projects the point above the creature
 * through the main camera into the UI camera and sets the fill from curHp/maxHp. When the ratio
 * first drops to the threshold, the bar swaps to a flashing warning image. A second image trails
 * behind and drains toward the current fill in timed steps, which gives a lagging damage effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BiontHp : MonoBehaviour
{
	public Transform HpShowTF;
	public Transform Hp;
	public float MutipleIntervalTm = 0.05f;
	public Sprite[] HpSprite;
	public Image HpIma;
	public Image HpMutipleIma;
	public Image FlashIma;
	Transform WorldBiontTF;
	Biont WorldBiont;
	float Heigh;
	int MaxHp;
	float hpFillAmount;
	float HpMutipleFillAmount;
	float curMutipleIntervalTm;

	float warningNum;

	bool isWarning = false;

	bool isStarted = false;

	void Start()
    {
		isStarted = true;
		SetInit();
	}
    void OnEnable()
	{
		if (isStarted)
        {
			SetInit();
        }
		HpShowTF.gameObject.SetActive(true);
		Hp.gameObject.SetActive(true);
	}
	void SetInit()
    {
		// Falls back to this object's own transform when no creature has been bound yet.
		if (WorldBiontTF == null)
        {
			WorldBiontTF = transform;
		}
	}

	/// <summary>
	/// 设置HP
	/// </summary>
	public void setFatherTF(Biont biont, float heigh, int maxHp, float warning)
	{
		isWarning = false;
		WorldBiont = biont;
		WorldBiontTF = biont.myTF;
		Heigh = heigh;
		MaxHp = maxHp;
		HpIma.fillAmount = HpMutipleIma.fillAmount = HpMutipleFillAmount = 1;
		HpIma.sprite = HpSprite[0];
		warningNum = warning;
		FlashIma.gameObject.SetActive(false);
		HpIma.gameObject.SetActive(true);
	}

	void Update()
	{
		// With no target or no main camera, the bar hides itself instead of projecting.
		if (WorldBiontTF == null||Camera.main==null)
		{
			transform.gameObject.SetActive(false);
			return;
		}

		if (UiMgr.self.isNonShowHpTF)
		{
			if (HpShowTF.gameObject.activeSelf)
			{
				HpShowTF.gameObject.SetActive(false);
			}
		}
		else
		{
			if (!HpShowTF.gameObject.activeSelf)
			{
				HpShowTF.gameObject.SetActive(true);
			}
		}
		Vector3 pos = Vector3.zero;
		pos = Camera.main.WorldToScreenPoint(WorldBiontTF.position + new Vector3(0, Heigh, 0));
		pos = UiMgr.self.UICamera.ScreenToWorldPoint(pos);
		pos.z = 1;
		transform.position = pos;

		// Example: curHp 30 of maxHp 120 gives 0.25, which is at or below a 0.3 warning ratio.
		hpFillAmount = WorldBiont.curHp * 1.0f / WorldBiont.maxHp;

		// isWarning latches, so the warning swap happens once per binding; setFatherTF resets it.
		if (!isWarning && hpFillAmount <=warningNum)
        {
			HpIma.sprite = HpSprite[1];
			isWarning = true;
			FlashIma.gameObject.SetActive(true);
			HpIma.gameObject.SetActive(false);
		}

		if (hpFillAmount != HpIma.fillAmount)
		{
			HpIma.fillAmount = hpFillAmount;
		}
		FlashIma.fillAmount = hpFillAmount;
		showHpMutiple();

		// This clamp runs after the fills are set, so the flashing image keeps a visible sliver
		// near zero; HpIma is not clamped.
		if (FlashIma.fillAmount<0.07f)
        {
			FlashIma.fillAmount = 0.07f;
        }
	}

	void showHpMutiple()
	{
		if (curMutipleIntervalTm > 0)
		{
			curMutipleIntervalTm -= Tool.deltaTime;
		}
		else
		{
			// Each step removes one frame's delta from the trailing fill, then waits
			// MutipleIntervalTm (0.05 s by default) before the next step. Steps happen only while
			// the trailing fill is above the real fill.
			if (HpIma.fillAmount < HpMutipleIma.fillAmount)
			{
				HpMutipleFillAmount -= Tool.deltaTime;
				HpMutipleIma.fillAmount = HpMutipleFillAmount;
				curMutipleIntervalTm = MutipleIntervalTm;
			}
		}
	}
}

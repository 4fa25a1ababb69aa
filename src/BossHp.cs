/*
 * Shows a boss health bar made of stacked layers, each worth MaxHp, plus an overall percentage of
 * AllMaxHp. showBossHp takes the current hp and updates the name sprite. It pulses the layer
 * counter when the layer count changes, and fills a top image over a bottom image that uses the
 * previous layer's sprite. OnEnable resets the fills and picks the name from the selected
 * chapter's boss. Update hides the bar once the last reported hp is zero or below.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BossHp : MonoBehaviour
{
	public Image bossName;
	public Text hpB;
	public Image hpTop;
	public Image hpBottom;
	public RectTransform hpNum;
	public SpriteNumber hpLanNums;
	public Sprite[] hpImgs;
	public Sprite[] nameImg;
	int _lannums = 0;
	int rat = 0;
	int curhp = 1;
	ChapterBossEnum bossEnum;
	bool showHp = false;

	void OnEnable()
    {
		hpBottom.fillAmount = 1;
		hpTop.fillAmount = 1;
		bossName.sprite = nameImg[(int)ChapterMgr.self.chaptersCtrl[Data.self.selectChapterI].bossEnum];
		showHp = true;
	}
	void Update()
	{
		if (curhp <= 0)
		{
			gameObject.SetActive(false);
		}
	}

	public void showBossHp(int hp, int MaxHp, int AllMaxHp, ChapterBossEnum bossEnum)
	{
		// OnEnable sets showHp, so the first call after enabling always refreshes the name sprite.
		if (this.bossEnum != bossEnum || showHp)
        {
			showHp = false;
			this.bossEnum = bossEnum;
			bossName.sprite = nameImg[(int)bossEnum];
		}


		// Non-positive maximums are logged and rejected before anything divides by them.
		if (MaxHp <= 0 || AllMaxHp <= 0)
		{
			print("Boss属性有误     maxHP = "+ MaxHp+ ",      AllMaxHp = " + AllMaxHp);
			return;
		}
		curhp = hp;
		if (hp <= 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			if (!gameObject.activeSelf)
            {
				gameObject.SetActive(true);
				bossName.sprite = nameImg[(int)bossEnum];
			}
		}

		// Example: hp 250 with MaxHp 100 gives lanNum 3 and rat 50. The top image (layer 3 sprite)
		// is half full over a full layer-2 bottom.
		int lanNum = hp / MaxHp + 1;//位置
		if (lanNum < 1)
        {
			lanNum = 1;
        }
		if (_lannums!= lanNum) {
			hpNum.DOScale(1.2f,0.2f).OnComplete(()=> {
				hpNum.DOScale(1f,0.2f);
			});
		}
        _lannums = lanNum;
        
		rat = (hp % MaxHp) * 100 / MaxHp;//百分比
		if (rat <= 0)
        {
			rat = 0;
		}

		// The int cast rounds down; for example, 250 of AllMaxHp 400 shows 62%.
		int allPercent = (int)(hp*1.0f/ AllMaxHp*100);
		hpB.text = allPercent.ToString() + "%";
		// A whole number of layers gives rat 0 with one layer too many (an empty top over a full
		// one), so the counter shows one less.
		hpLanNums.setNumber(lanNum != 1 ? rat!=0 ? lanNum : lanNum-1 : 1);
		if (lanNum == 1)
		{
			hpBottom.fillAmount = 1*rat/100.0f;
			hpTop.gameObject.SetActive(false);
			return;
		}
		else
		{
			hpTop.gameObject.SetActive(true);
			hpTop.fillAmount = 1 * rat / 100.0f;
			hpBottom.fillAmount = 1;
			hpTop.sprite = getHpSprite(lanNum);
			hpBottom.sprite = getHpSprite(lanNum-1);
		}


	}
	Sprite getHpSprite(int layer)
	{
		layer--;
		// Layers 1 to 4 use sprites 0 to 3, and higher layers cycle through 3 to 5. For example,
		// layer 7 gives (6 % 3) + 3 = 3.
		return hpImgs[layer > 3 ? (layer % 3) + 3 : layer];

	}
}

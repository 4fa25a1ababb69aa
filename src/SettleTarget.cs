/*
 * Shows the three level-end goals. OnEnable caches the current chapter's ChapterContrl, which the
 * normal-level text and getSettleTarget both read, so both must run after the panel is enabled.
 * showSettleTarget fills the texts for endless or normal mode and reveals the rows 0.1 s apart;
 * getSettleTarget counts the same goals without touching the UI.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SettleTarget : MonoBehaviour {
	public Transform[] targetList;
	public Text[] targetTexts;
	public Transform[] targetGet;
	Color noColor,getColor;
	ChapterMgr.ChapterContrl chapterContrl;
	void Awake() {
		// Both colours are read from the first two texts as set in the scene, before any code
		// recolours them, and new Color(r, g, b) sets alpha to 1.
		noColor = new Color (targetTexts [0].color.r, targetTexts [0].color.g, targetTexts [0].color.b);
		getColor = new Color (targetTexts [1].color.r, targetTexts [1].color.g, targetTexts [1].color.b);
	}
	void OnEnable() {
		chapterContrl = ChapterMgr.self.chaptersCtrl [Data.self.selectChapterI];
	}

	public void showSettleTarget (bool success, bool endLess) {
		hideTransform ();
		if (endLess) {
			ShowEndLess ();
		} else {
			ShowNomalLevel (success);		
		}			
		StartCoroutine (showAni ());
	}

	void ShowEndLess() {
		// A negative distance shows as 0, and the rest is truncated to whole metres.
		int meter = EndLessModeMgr.Instance.moveDistance < 0f ? 0: (int)EndLessModeMgr.Instance.moveDistance;
		targetTexts [0].text = "1.前进" + meter +"米";
		targetTexts [1].text = "2.通过第" + EndLessModeMgr.Instance.waveNum + "站";
		targetTexts [2].text = "3.拯救" + Data.self.endLessAttackEnemy + "个小坏蛋";
	}

	public void ShowNomalLevel(bool success) {
		hideTransform ();
		targetTexts [0].text = "1.";
		targetTexts [0].color = success ? getColor : noColor;
		// Goal 1 is drawn in the met colour on a win only. An unlisted target type leaves the line
		// as just "1.".

		switch (chapterContrl.chapterType) {
		case ChapterTargetType.Resuce_Animal_Mode:
			targetTexts [0].text += "拯救" + chapterContrl.resuceAnimalModeNums + "波小动物";
			break;
		case ChapterTargetType.Resuce_Animal:
			targetTexts [0].text += "拯救" + chapterContrl.resuceAnimalNum + "只小动物";
			break;
		case ChapterTargetType.Resuce_Boss:
			string bossGoal = "";
			switch (chapterContrl.bossEnum) {
			case ChapterBossEnum.Boss_Saw:
				bossGoal = "击败伐木大机器";
				break;
			case ChapterBossEnum.Boss_Pig:
				bossGoal = "击败狂暴大野猪";
				break;
			default:
				bossGoal = "击败垃圾大王";
				break;
			}
			targetTexts [0].text += bossGoal;
			break;
		case ChapterTargetType.Limit_Time:
			targetTexts [0].text += "坚守阵地" + chapterContrl.limitTime + "秒";
			break;
		case ChapterTargetType.Reach_End:
			targetTexts [0].text += "抵达终点";
			break;
		}
		// Goals 2 and 3 are time limits taken from star conditions 1 and 2; the card adds 30 s to
		// both, so 90 becomes 120.
		int time1 = chapterContrl.levelStarsCondition [1].conditionNum;
		int time2 = chapterContrl.levelStarsCondition [2].conditionNum;
		if (Data.self.beUseCardAddTime) {					//卡片使用增加时间.
			time1 += 30;
			time2 += 30;
		}
		targetTexts [1].text = "2.在" + time1 + "秒内过关";
		targetTexts [2].text = "3.在" + time2 + "秒内过关";
		// On a loss only the texts are set, because hideTransform has already hidden every
		// checkmark and reset goals 2 and 3 to the unmet colour.
		if (success) {
			targetGet [0].gameObject.SetActive (true);
			// The same <= as getSettleTarget, so a clear exactly on the limit shows its checkmark.
			if (Data.self.passGameUseTime <= time1) {
				targetGet [1].gameObject.SetActive (true);
				targetTexts [1].color = getColor;
			} else {
				targetGet [1].gameObject.SetActive (false);
				targetTexts [1].color = noColor;
			}
			if (Data.self.passGameUseTime <= time2) {
				targetGet [2].gameObject.SetActive (true);
				targetTexts [2].color = getColor;
			} else {
				targetGet [2].gameObject.SetActive (false);
				targetTexts [2].color = noColor;
			}
		}
		StartCoroutine (showAni ());
	}

	IEnumerator showAni() {
		targetList [0].gameObject.SetActive (true);
		yield return StartCoroutine (Data.self.GameDelayTime (0.1f));
		targetList [1].gameObject.SetActive (true);
		yield return StartCoroutine (Data.self.GameDelayTime (0.1f));
		targetList [2].gameObject.SetActive (true);
	}

	//返回完成的目标数.
	public int getSettleTarget(bool success) {
		int getTargetNum = 0;
		if (success) {
			int time1 = chapterContrl.levelStarsCondition [1].conditionNum;
			int time2 = chapterContrl.levelStarsCondition [2].conditionNum;
			if (Data.self.beUseCardAddTime) {
				time1 += 30;
				time2 += 30;
			}
			// Clearing the level counts as the first goal, so a win gives 1 to 3 and a loss 0; 100
			// s against limits of 120 and 90 gives 2.
			getTargetNum ++;
			if (Data.self.passGameUseTime <= time1) {
				getTargetNum++;
			}
			if (Data.self.passGameUseTime <= time2) {
				getTargetNum++;
			}
		}
		return getTargetNum;
	}

	void hideTransform() {
		for (int i = 0; i < targetGet.Length; i++) {
			targetGet [i].gameObject.SetActive (false);
		}
		for (int i = 0; i < targetList.Length; i++) {
			targetList [i].gameObject.SetActive (false);
		}
		// Colours are reset for as many texts as targetList has rows, so targetTexts needs at
		// least that many entries.
		for (int i = 0; i < targetList.Length; i++) {
			targetTexts [i].color = noColor;
		}
	}
}

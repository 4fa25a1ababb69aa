/*
 * Level-end reward panel with fixed slots: 0 coins, 1 debris, 2 diamonds, 3 flowers. A
 * GetRewardData method for story chapters, endless mode or PK fills gameItems and labels, and the
 * story and PK versions also credit the amounts to the save through Data. showDetials then pops in
 * each non-empty slot with staggered tweens and returns the total delay. GetCoinPercent supplies
 * the coin bonus that the chapter and PK paths share.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class SettleReward : MonoBehaviour {
    public Transform[] rewardItems;
    public UnityEngine.UI.Image[] rewardImgs;
    public Text[] rewardNums;
    public Transform[] particles;
    /// <summary>
    /// It is not serialized, so Awake always builds it with one GameItem per reward slot;
    /// rewardImgs, rewardNums and particles are indexed in step with it.
    /// </summary>
    [System.NonSerialized]
    public GameItem[] gameItems = null;

    public GameObject flowerEffect;

    void Awake() {
        gameItems = new GameItem[rewardItems.Length];
        for(int i = 0; i < gameItems.Length; i++) {
            gameItems[i] = new GameItem();
        }
    }

    void InitGameItems()
    {
        for (int i = 0; i < gameItems.Length; i++)
        {
            gameItems[i].itemNum = 0;
        }
    }

    // 东西名称已经固定不需要重新获取了，直接看你界面 东西顺序为 金币，碎片，钻石
   
    public void GetRewardData() {
        for(int i = 0; i < rewardItems.Length; i++)
        {
            if (i == 0)
            {
                gameItems[0].itemNum = ChapterMgr.self.getChapterRewardCoins(Data.self.selectChapterI);

                int percent = GetCoinPercent();
                if (percent != 0)
                {
                    // The bonus uses integer math: 200 coins at 15% gives 200 + 3000/100 = 230,
                    // and any fraction is dropped.
                    gameItems[0].itemNum = gameItems[0].itemNum + gameItems[0].itemNum * percent / 100;
                }

                gameItems[0].itemType = Constant.T_IitemType.Coins;
            }
            else if (i == 1)
            {
                // The debris slot replaces its GameItem with the one returned by ChapterMgr and
                // takes its icon from that item's type.
                gameItems[1] = ChapterMgr.self.getChapterRewardDebris(Data.self.selectChapterI);
                rewardImgs[i].sprite = Constant.self.GetItemIcon(gameItems[1].itemType);
            }
            else if (i == 2)
            {
                gameItems[2].itemNum = ChapterMgr.self.getChapterRewardDiamond(Data.self.selectChapterI);
                gameItems[2].itemType = Constant.T_IitemType.Diamonds;
            }
            else if (i == 3)
            {
                gameItems[3].itemNum = PanelFlowerExchange.GetFlowerForEndLevel(Data.self.selectChapterI, false);
                gameItems[3].itemType = Constant.T_IitemType.小红花;
            }
            // Only positive amounts get a label and are added to the save; a zero slot keeps its
            // old label text, which showDetials hides.
            if (gameItems[i].itemNum > 0)
            {
                rewardNums[i].text = "x" + gameItems[i].itemNum;
                Data.self.upateGameSaveData(gameItems[i].itemType, gameItems[i].itemNum);
            }
        }
    }

    public void GetRewardDataOnEndLess() {
        for(int i = 0; i < rewardItems.Length; i++) {
            gameItems[i].itemNum = Data.self.endLessRewardItemData [i];
            if (Data.self.endLessRewardItemData [i] > 0) {
                rewardNums[i].text = "x" + Data.self.endLessRewardItemData [i];
            }
        }

    }

    public void GetRewardDataOnPK(bool success)
    {
        GameItem[] pkRewards = success ? BattleModeManager.Instance.pkSuccessReward : BattleModeManager.Instance.pkFailReward;
        hideTransform();
        // Clearing the previous result means slots absent from pkRewards stay at zero and
        // showDetials hides them.
        InitGameItems();
        for (int i = 0; i < pkRewards.Length; i++)
        {
            int indx = -1;
            if (pkRewards[i].itemType == Constant.T_IitemType.Coins)
            {
                indx = 0;
                gameItems[indx].itemNum = pkRewards[i].itemNum;

                int percent = GetCoinPercent();
                if (percent != 0)
                {
                    gameItems[indx].itemNum = gameItems[indx].itemNum + gameItems[indx].itemNum * percent / 100;
                }

                gameItems[indx].itemType = Constant.T_IitemType.Coins;
            }
            else if (pkRewards[i].itemType == Constant.T_IitemType.Diamonds)
            {
                // Diamonds are awarded only once successNum reaches 3, and the counter is reset to
                // 0 when they are; below 3 the diamond reward is skipped.
                if (PanelBattleSettle.successNum >= 3)
                {
                    indx = 2;
                    PanelBattleSettle.successNum = 0;
                    gameItems[indx].itemNum = pkRewards[i].itemNum;
                }
            }
            if (indx != -1)
            {
                gameItems[indx].itemType = pkRewards[i].itemType;
                if (gameItems[indx].itemNum > 0)
                {
                    rewardNums[indx].text = "x" + gameItems[indx].itemNum;
                    Data.self.upateGameSaveData(gameItems[indx].itemType, gameItems[indx].itemNum);
                }
            }
        }
    }


    // 金币加成
    private int GetCoinPercent()
    {
        // The bonuses add up: all three VIP flags give 30, and the coin card adds 50 more, for at
        // most 80.
        int percent = 0;
        if (Data.self.saveVip1)
        {
            percent = percent + 5;
        }

        if (Data.self.saveVip2)
        {
            percent = percent + 10;
        }

        if (Data.self.saveVip3)
        {
            percent = percent + 15;
        }

        if (Data.self.beUseCardAddCoin)
        {
            percent += 50;
        }
        return percent;
    }

    // 显示东西最出来 我们需要显示几样东西出来
    public float showDetials() {
        hideTransform();
        // Each shown slot starts 0.15 s after the previous one; with three non-empty slots the
        // delays are 0, 0.15 and 0.3, and 0.45 is returned.
        float dTime = 0.0f;
        for (int i = 0; i < rewardItems.Length; i++)
        {
            if (gameItems [i].itemNum > 0) {				//只显示有的道具
                rewardItems [i].gameObject.SetActive (true);
                rewardItems [i].localScale = new Vector3 (0.01f, 0.01f, 0.01f);
                StartCoroutine (ShowInitAni (dTime, i));
                dTime = dTime + 0.15f;
            }
        }
        return dTime;
    }


    IEnumerator ShowInitAni(float delaytime, int index) {
        // After the delay the slot overshoots to 1.2, settles to 0.9 and ends at 1.0;
        // SetUpdate(true) makes the tweens ignore timeScale.
        yield return StartCoroutine (Data.self.GameDelayTime (delaytime));
        particles [index].gameObject.SetActive (true);

        rewardItems [index].DOScale (1.2f, 0.2f).OnComplete (delegate() {
            rewardItems [index].DOScale (0.9f, 0.1f).OnComplete (delegate() {
                rewardItems [index].DOScale (1.0f, 0.05f).SetUpdate(true).OnComplete(()=> {
                    // The flower effect starts when the flower slot's pop-in ends, matched either
                    // by item type or by slot 3.
                    if(gameItems[index].itemType == Constant.T_IitemType.小红花
                        || index == 3){
                        if(flowerEffect)
                         flowerEffect.SetActive(true);
                    }
                });
            }).SetUpdate(true);
        }).SetUpdate(true);

    }

    void hideTransform() {
        for (int i = 0; i < rewardItems.Length; i++) {
            rewardItems [i].gameObject.SetActive (false);
            particles [i].gameObject.SetActive (false);
        }
        if(flowerEffect)
            flowerEffect.SetActive(false);

    }

}

/*
 * Shows the outcome of one treasure hunt: it rolls rewards from the weighted pools in LuckyData,
 * adds each to the save data, and reveals the reward slots one after another with a scale
 * animation. PanelLucky opens it with the hunt index and then calls getTreasureReward with the
 * slot count, which is kept for the repeat button. Clicks are ignored while canClick is false,
 * from opening until the last slot finishes animating, and only then do the back and repeat
 * buttons appear. A repeat runs the same limit, cost and charge steps as PanelLucky against the
 * shared static counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class PanelLuckyGet : PanelBase
{
    private static string panelName = "PanelLuckyGet";
    public static PanelLuckyGet self;

    public Button btnBack;
    public Button btnFindAgain;
    public ShowCostBtn btnAgain;
    public Transform btnBackTF;
    public Transform btnAgainTF;
    public Text againCostWord;
 
    public Transform particle_reward;

    public  Text limitNum; 
    public Transform[] rewardItems;    
    public Image[] rewardItemImg;
    public Text[] rewardItemNum;

    /// <summary>
    /// Hunt index (0 normal, 1 special) and the slot count of the last reveal, reused when the hunt
    /// is repeated.
    /// </summary>
    int luckGetIndex;
    int luckGetNums;
    Constant.T_IitemType costtype;
    int costNum;
    bool canClick;
    /// <summary>
    /// Cached copy of the PlayerPrefs flag that marks the first normal reward as already given.
    /// </summary>
    bool beGetNomalRewardData;

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
            return false;
        return true;
    }

    public static void OpenPanel(int index)
    {
        if (self == null)
        {
            Transform panelT = UiMgr.self.GetPanel(panelName);
            self = panelT.GetComponent<PanelLuckyGet>();
        }
        self.openPanel(index);
    }

    void Awake()
    {       
        AddEventListener(new GameObject[] {btnBack.gameObject,btnFindAgain.gameObject});
        SetControlPhoneBack();
    }
 
    void OnDestroy()
    {
        self = null;
    }
    public void openPanel(int index)
    {
        luckGetIndex = index;
        // The buttons stay hidden and clicks stay blocked until the reveal animation ends.
        canClick = false;
        gameObject.SetActive(true);
        btnBackTF.gameObject.SetActive(false);
        btnAgainTF.gameObject.SetActive(false);
        costtype = LuckyData.self.costLuckyDatas[luckGetIndex].costType;
        costNum = LuckyData.self.costLuckyDatas[luckGetIndex].costNums;      
        btnAgain.setShowBtn(costtype, costNum);     
        particle_reward.gameObject.SetActive(false);     
        // Shows the repeat price as the amount followed by the name of the cost type.
        againCostWord.text = costNum + Constant.self.getObjStr(costtype);
        updateLuckyLimitNum();
    }
    public void exitPanel()
    {
        gameObject.SetActive(false);
    }

    void updateLuckyLimitNum()
    {
        if (InitSet.self.LimitLuckNum > 0)
        {
            if (luckGetIndex == 0)
            {
                if (PanelLucky.CheckNomalLuckLimitNum())
                { 
                    limitNum.text = "今日普通寻宝次数已达上限";
                }
                else
                {
                    limitNum.text = "今日还可普通寻宝" + (InitSet.self.LimitLuckNum - PanelLucky.curNomalLuckLimitNum) + "次";
                }
            }
            else
            {
                if (PanelLucky.CheckSpeicalLuckLimitNum())
                {
                    limitNum.text = "今日神秘夺宝次数已达上限";
                }
                else
                {
                    limitNum.text = "今日还可神秘夺宝" + (InitSet.self.LimitLuckNum - PanelLucky.curSpeicalLuckLimitNum) + "次";
                }               
            }
            limitNum.gameObject.SetActive(true);
        }
        else
        {
            limitNum.gameObject.SetActive(false);
        }
    }
    protected override void OnButtonClick(GameObject go)
    {
        // Blocks input while rewards are still being revealed; BtnBack checks the same flag for
        // calls that do not come through here.
        if (!canClick)
            return;
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        if (go == btnBack.gameObject)
            BtnBack();
        else if (go == btnFindAgain.gameObject)
            BtnAgain();
    }
    public override void BtnBack()
    {
        if (!canClick)
            return;
        exitPanel();
    }

    public void BtnAgain()
    {
        if (luckGetIndex == 0 && PanelLucky.CheckNomalLuckLimitNum())
        {
            UiMgr.self.panelShowTips.ShowWordTips("今日普通寻宝次数已达上限");
            return;
        }
        if ( luckGetIndex == 1 && PanelLucky.CheckSpeicalLuckLimitNum())
        {
            UiMgr.self.panelShowTips.ShowWordTips("今日神秘夺宝次数已达上限");
            return;
        }

        if (Data.self.costMenoyEnough(costtype, costNum))
        {
            StartLucky();
        }
        else
        {        
            PanelTicketTips.OpenPanel(costNum,Constant.self.GetItem_ItemEnum(costtype),()=> {
                StartLucky();
            });
        }
    }

    void StartLucky()
    {
        // Checked again because this may run from the ticket prompt callback; if funds are still
        // short, nothing is charged.
        if (Data.self.costMenoyEnough(costtype, costNum))
        {
            PanelLucky.AddLuckLimitNum(luckGetIndex);
            updateLuckyLimitNum();
            // Both panels show the shared counters, so the lucky panel behind this one is
            // refreshed too; PanelLucky.self must be set, as it is when that panel opened this
            // one.
            PanelLucky.self.updateLimitNum();     
            ConsumeLog mConsume = new ConsumeLog((LogmentItemEnum)(ConsumeItemIdEnum.NomalLuckey + luckGetIndex), 
                costtype == Constant.T_IitemType.Vit ? CostTypeEnum.Money : CostTypeEnum.Ticket,
                costNum, ItemTypeEnum.Item_Buy,1);
            Logment.self.setConsumeLog(mConsume);
            Data.self.upateGameSaveData(costtype, -costNum);       
            // Repeats the hunt with the slot count of the previous reveal.
            getTreasureReward(luckGetNums);         
        }
    }

    public void getTreasureReward(int getNum)
    { 
        if (!particle_reward.gameObject.activeSelf)
            particle_reward.gameObject.SetActive(true);
        // Clicks stay blocked until the animation of the last slot sets this back to true.
        canClick = false;
        luckGetNums = getNum;        
        hideRewardItems();
        // A single slot draws from the normal pool; any other count fills getNum slots, one from
        // the fixed pool and the rest from the special pool.
        if (getNum == 1)
        { 
            int rewardIndex = getNomalReward();
            rewardItemImg[0].sprite = Constant.self.GetItemIcon(LuckyData.self.nomalRewardDatas[rewardIndex].rewardType);
            rewardItemNum[0].text = "X" + LuckyData.self.nomalRewardDatas[rewardIndex].rewardNums.ToString();
            rewardItems[0].gameObject.SetActive(true);
            Data.self.upateGameSaveData(LuckyData.self.nomalRewardDatas[rewardIndex].rewardType, LuckyData.self.nomalRewardDatas[rewardIndex].rewardNums);
            StartCoroutine(showRewardItems(rewardItems[0], 0,0f));
        }
        else
        {
            // Position of the fixed-pool slot; Unity's integer Range excludes the max, so with 6
            // slots fix falls between 0 and 4.
            int fix = UnityEngine.Random.Range(0, rewardItems.Length-1);
            float fDelay = 0f;
            for (int i = 0; i < getNum; i++)
            {
                if (i == fix)
                {                                   
                    // The roll is 1 to 99: 51 to 99 picks fixed entry 0, and 1 to 50 picks entry
                    // 1.
                    int useFix = UnityEngine.Random.Range(1, 100)>50?0:1;                   
                    rewardItemImg[i].sprite = Constant.self.GetItemIcon(LuckyData.self.fixRewardDatas[useFix].rewardType);
                    rewardItemNum[i].text = "X" + LuckyData.self.fixRewardDatas[useFix].rewardNums.ToString();
                    rewardItems[i].gameObject.SetActive(true);
                    Data.self.upateGameSaveData(LuckyData.self.fixRewardDatas[useFix].rewardType, LuckyData.self.fixRewardDatas[useFix].rewardNums);
                }
                else
                {
                    int rewardIndex = getSpecialReward();
                    rewardItemImg[i].sprite = Constant.self.GetItemIcon(LuckyData.self.specialRewardDatas[rewardIndex].rewardType);
                    rewardItemNum[i].text = "X" + LuckyData.self.specialRewardDatas[rewardIndex].rewardNums.ToString();
                    rewardItems[i].gameObject.SetActive(true);
                    Data.self.upateGameSaveData(LuckyData.self.specialRewardDatas[rewardIndex].rewardType, LuckyData.self.specialRewardDatas[rewardIndex].rewardNums);
                }
                StartCoroutine(showRewardItems(rewardItems[i], i,fDelay));
                // Slots start 0.3 s apart, e.g. the third at 0.6 s, so the last slot finishes last
                // and is the one that unblocks clicks.
                fDelay += 0.3f;
            }
        }

        // Hides the plane and tank selection buttons while rewards are shown, when those panels
        // are active.
        if (PanelSelectPlane.bePanelActive())
            PanelSelectPlane.self.planeBtnContrl.showBtn(false);

        if (PanelSelectTank.self.gameObject.activeSelf)
            PanelSelectTank.self.tanksBtnContrl.showBtn(false);     
    }

    IEnumerator showRewardItems(Transform item, int index,float delay)
    {
        item.gameObject.SetActive(true);
        item.FindChild("huode").gameObject.SetActive(false);
		// Starts almost invisible; after the delay it plays the sound, shows the huode child and
		// scales to 1.2, 0.9, 1.05 and then 1 over 0.4 s in total.
		item.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
        yield return new WaitForSeconds(delay);
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Luckey_Get);
        item.FindChild("huode").gameObject.SetActive(true);
        item.DOScale(1.2f, 0.2f).OnComplete(() => {
            item.DOScale(0.9f, 0.1f).OnComplete(() => {
                item.DOScale(1.05f, 0.05f).OnComplete(() => {
                    item.DOScale(1f, 0.05f).OnComplete(() => {
                        // Only the slot with the highest index unblocks input and shows the
                        // buttons.
                        if (index == luckGetNums - 1)
                        {
                            canClick = true;
                            showPanelButton();
                        }
                    });
                });
            });
        });
    }
    void showPanelButton()
    {
        if (!btnBackTF.gameObject.activeSelf)
            btnBackTF.gameObject.SetActive(true);
        // The repeat button appears 0.2 s after the back button.
        StartCoroutine(showAgain());
    }

    IEnumerator showAgain()
    {
        yield return new WaitForSeconds(0.2f);
        if (!btnAgainTF.gameObject.activeSelf)
            btnAgainTF.gameObject.SetActive(true);
    }
    public int getNomalReward()
    {          
        // The very first normal reward is always entry 0; the flag is then saved so that later
        // draws use the weights.
        beGetNomalRewardData = PlayerPrefs.GetString("beGetNomalRewardData", "0") == "1" ? true : false;     
        if (!beGetNomalRewardData )
        {
            beGetNomalRewardData = true;
            PlayerPrefs.SetString("beGetNomalRewardData", !beGetNomalRewardData ? "0" : "1");           
            return 0;
        }
        else
        { 
            // Rolls from 1 up to the sum minus 1, because Range excludes the max.
            int randNum = UnityEngine.Random.Range(1, getPercentDataSum(LuckyData.self.nomalRewardDatas));
            return getRewardIndex(LuckyData.self.nomalRewardDatas, randNum);
        }
    }

    public int getSpecialReward()
    {
        // Rolls from 0 to the sum minus 1 over the weight bands that getRewardIndex walks.
        int randNum = UnityEngine.Random.Range(0, getPercentDataSum(LuckyData.self.specialRewardDatas));
        return getRewardIndex(LuckyData.self.specialRewardDatas, randNum);
    }

    int getPercentDataSum(List<RewardDatas> rewardDatas)
    {
        int pSum = 0;
        for (int i = 0; i < rewardDatas.Count; i++)
        {
            pSum += rewardDatas[i].percent;
        }
        return pSum;
    }
    /// <summary>
    /// Each entry owns the band from the previous running sum up to its own. Weights 10, 20, 70 map
    /// rolls 0 to 9 to entry 0, 10 to 29 to entry 1 and 30 to 99 to entry 2. A roll past every band
    /// returns entry 0.
    /// </summary>
    int getRewardIndex(List<RewardDatas> rewardDatas,int percent)
    {
        int indexNow = 0;
        int percentSum = 0;
        for (int i = 0; i < rewardDatas.Count; i++)
        {
            percentSum += rewardDatas[i].percent;
            if (percent < percentSum)
            {
                return i;
            }
        }
        return indexNow;
    }
    

    void hideRewardItems()
    {
        // Clears slots left from the previous reveal, since a repeat or a smaller count may not
        // fill them all.
        for (int i = 0; i < rewardItems.Length; i++)
        {
            rewardItems[i].gameObject.SetActive(false);
        }
    }
}

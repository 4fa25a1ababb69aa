/*
 * Shows the PK championship leaderboard. Awake builds one row per child of rankContent by finding
 * each child's num, name and ChampionshipPoints texts, and it fills the reward tiers once from
 * rankRewardData. Each opening refreshes the player's rank index, then lays out the rows by
 * merging the player into the ordered entries of others. It also shows either the claim button or
 * the no-reward marker, depending on playerBattleRankRewardIndex. Claiming calls GetRankRewardData
 * and swaps the two buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PanelBattleRank : PanelBase
{
    const string panelName = "PanelBattleRank";
    public static PanelBattleRank self;

    public Transform rankContent;

    public GameObject btnBack;
    public GameObject btnReward;
    public GameObject noReward;

    public RankItem playerItem;
    /// <summary>
    /// Display slots for reward tiers; slots beyond the length of rankRewardData are hidden.
    /// </summary>
    public List<RankReward> rankRewards;

    List<RankItem> rankLists;
    /// <summary>
    /// Holds one row's text references. Rows built in Awake leave numRank unset, and only
    /// playerItem uses it.
    /// </summary>
    [System.Serializable]
    public class RankItem
    {
        public GameObject rankItem;
        public Text num;
        public Text numRank;
        public Text name;
        public Text championshipPoints;
    }

    [System.Serializable]
    public class RankReward
    {
        public GameObject rewardItem;
        public Text numRange;
        public Text reward;
        public Image rewardImg;
    }

    public static bool bePanelActive()
    {
        if (self == null || !self.gameObject.activeSelf)
        {
            return false;
        }
        return true;
    }

    public static void OpenPanel()
    {
        if (self == null)
        {
            Transform trans = UiMgr.self.GetPanel(panelName);
            self = trans.GetComponent<PanelBattleRank>();
        }
        self.openPanel();
    }

    void Awake()
    {
        rankLists = new List<RankItem>();

        // The number of children fixes how many leaderboard rows can be shown.
        int childCount = rankContent.childCount;
        for (int i = 0; i < childCount; i++)
        {
            RankItem rankItem = new RankItem();
            rankItem.rankItem = rankContent.GetChild(i).gameObject;
            rankItem.num = rankContent.GetChild(i).FindChild("num").GetComponent<Text>();
            rankItem.name = rankContent.GetChild(i).FindChild("name").GetComponent<Text>();
            rankItem.championshipPoints = rankContent.GetChild(i).FindChild("ChampionshipPoints").GetComponent<Text>();
            rankLists.Add(rankItem);
        }
        AddEventListener(btnBack, btnReward, noReward);
        SetControlPhoneBack();

        // Reward tiers are filled only here, so the tier display is set once per panel instance,
        // not on every opening.
        ShowBattleRankReward();
    }

    void openPanel()
    {
        gameObject.SetActive(true);
        ShowBattleRank();

        // A non-negative reward index means a reward can be claimed.
        if (BattleModeManager.Instance.playerBattleRankRewardIndex >= 0)
        {
            btnReward.SetActive(true);
            noReward.SetActive(false);
        }
        else
        {
            btnReward.SetActive(false);
            noReward.SetActive(true);
        }
    }

    void exitPanel()
    {
        gameObject.SetActive(false);
    }

    void ShowBattleRankReward()
    {
        for (int i = 0; i < rankRewards.Count; i++)
        {
            if (i < BattleModeManager.Instance.rankRewardData.Length)
            {
                BattleModeManager.RankRewardData rankReward = BattleModeManager.Instance.rankRewardData[i];

                rankRewards[i].rewardItem.SetActive(true);
                // A single-rank tier shows one number and a wider tier shows a range. For example,
                // min 4 and max 10 shows 4~10.
                if (rankReward.minRankIndex == rankReward.maxRankIndex)
                {
                    rankRewards[i].numRange.text = rankReward.minRankIndex.ToString();
                }
                else
                {
                    rankRewards[i].numRange.text = rankReward.minRankIndex.ToString() + "~" + rankReward.maxRankIndex.ToString();
                }
                rankRewards[i].reward.text = rankReward.nums.ToString();
                rankRewards[i].rewardImg.sprite = Constant.self.GetItemIcon(rankReward.itemType);
            }
            else
            {
                rankRewards[i].rewardItem.SetActive(false);
            }
        }
    }

    void ShowBattleRank()
    {
        // Must run first, because the player's own-rank row below reads playerBattleRankIndex.
        BattleModeManager.Instance.UpdatePlayerBattleRankIndex();

        int rowCount = rankLists.Count;
        // rankIndex advances only over other players' entries while i counts display rows, so
        // every entry after the player's row shifts down by one row.
        int rankIndex = 0;
        bool beShowPlayer = false;
        for (int i = 0; i < rowCount; i++)
        {
            BattleObjData battleObjData = BattleModeManager.Instance.GetBattleRankItem(rankIndex);

            // The player takes the first row whose entry is null or has fewer points; on a tie the
            // player goes after. For example, with entries 50, 40, 30 and the player at 40, the
            // rows are 50, 40, player, 30.
            if (!beShowPlayer && ((battleObjData == null) || BattleModeManager.Instance.playerChampionshipPoint > battleObjData.championshipPoints))
            {
                beShowPlayer = true;
                rankLists[i].rankItem.SetActive(true);

                rankLists[i].num.text = (i + 1).ToString();
                rankLists[i].name.text = AldeniaManager.GetNickName();
                rankLists[i].championshipPoints.text = BattleModeManager.Instance.playerChampionshipPoint.ToString();

                // Skipping the increment of rankIndex means the same entry is fetched again for
                // the next row.
                continue;
            }

            if (battleObjData != null)
            {
                rankLists[i].rankItem.SetActive(true);

                rankLists[i].num.text = (i + 1).ToString();
                rankLists[i].name.text = battleObjData.name;
                rankLists[i].championshipPoints.text = battleObjData.championshipPoints.ToString();

                // Writes the 1-based displayed position back into the entry.
                battleObjData.rankIndex = i + 1;

                ++rankIndex;
            }
            else
            {
                // Rows past the end of the data are hidden.
                rankLists[i].rankItem.SetActive(false);
            }
        }

        playerItem.name.text = AldeniaManager.GetNickName();
        // Ranks outside 1 to 20 show the off-list text in num; ranks in that range show in
        // numRank.
        if (BattleModeManager.Instance.playerBattleRankIndex <= 0 || BattleModeManager.Instance.playerBattleRankIndex > 20)
        {
            playerItem.num.text = "未上榜";
            playerItem.num.gameObject.SetActive(true);
            playerItem.numRank.gameObject.SetActive(false);
        }
        else
        {
            playerItem.numRank.text = BattleModeManager.Instance.playerBattleRankIndex.ToString();
            playerItem.numRank.gameObject.SetActive(true);
            playerItem.num.gameObject.SetActive(false);
        }
        playerItem.championshipPoints.text = BattleModeManager.Instance.playerChampionshipPoint.ToString();
    }

    protected override void OnButtonClick(GameObject go)
    {
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_Btn_Back);
        // The no-reward marker also acts as a back button.
        if (go == btnBack || go == noReward)
        {
            BtnBack();
        }
        else if (go == btnReward)
        {
            BtnReward();
        }
    }

    public override void BtnBack()
    {
        exitPanel();
    }

    public void BtnReward()
    {
        // Checks claimability again because BtnReward is public and can be called directly.
        if (BattleModeManager.Instance.playerBattleRankRewardIndex >= 0)
        {
            BattleModeManager.Instance.GetRankRewardData();
            btnReward.SetActive(false);
            noReward.SetActive(true);
        }
    }
}

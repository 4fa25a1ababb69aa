/*
 * Runs a simulated ranked battle mode: it keeps a saved leaderboard of generated opponents, picks
 * a rival's role and level for each match from the player's fight value, and hands out a daily
 * reward based on rank. InitManager must be called before anything else. It loads the rival and
 * leaderboard from PlayerPrefs. On a new day, or in test mode, it works out the reward from the
 * previous rank, resets the player's points and builds a fresh board. After that, Update runs two
 * timed jobs, one raising entry points and one renaming entries, each re-armed by a coroutine
 * waiting on Data.self.GameDelayTime. All state is stored in PlayerPrefs under fixed keys, and
 * BattleObjData stores each entry under a key prefix.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class BattleModeManager : MonoBehaviour {

    static private BattleModeManager mInstance;
    /// <summary>
    /// Logs and returns null until Awake has assigned the instance, so callers that run before
    /// Awake get null.
    /// </summary>
    static public BattleModeManager Instance {
        get {
            if (mInstance == null) Debug.Log("mInstance is not Exist");
            return mInstance;
        } 
    }
    [CNName("对战持续时间")]
    public float maxBattleTime;
    [CNName("对战开始等待时间")]
    public float battleStartWaiteTime;
    [CNName("对战倒计时")]
    public float battleDownTime;
    [CNName("进场位置")]
    public float battleEnterDis;
    [CNName("玩家进场速度")]
    public float battleObjEnterSpeed;
    [CNName("裁判出场速度")]
    public float battleJudgeAwaySpeed;
    [CNName("攻击熊声时间间隔")]
    public float pkHurtACInterTime = 1;
    [CNName("手动攻击特效间隔时间")]
    public float selfAttackEffectInterTime;
    [CNName("攻击表情动画间隔时间")]
    public float attackFaceAniIntervalTime;
    [CNName("攻击受伤表情动画间隔")]
    public float attackAndHurtFaceAniTime;
    public GameItem[] pkSuccessReward;
    public GameItem[] pkFailReward;
    [Serializable]
    public class MatchRivalConfig {
        [CNName("档次浮动最小值")]
        public int minRivalIndex;
        [CNName("档次浮动最大值")]
        public int maxRivalIndex;
        [CNName("档次低于玩家概率(0-1)")]
        public float minRivalPercent;
        [CNName("档次高于玩家概率(0-1)")]
        public float maxRivalPercent;
        [CNName("战力浮动最小值(0-1)")]
        public float minBattlePercent;
        [CNName("战力浮动最大值(0-1)")]
        public float maxBattlePercent;
    }
	/// <summary>
	/// Indexed directly by Data.self.curPlayerI in GetRival and GetRivalRoleI, so it needs one
	/// entry for every player role index in use.
	/// </summary>
	public MatchRivalConfig[] matchRivalConfig;
    [CNName("排行榜数")]
    public int battleRankNum;
    [Serializable]
    public class BattleAttackConfig {
        [CNName("自动攻击间隔时间")]
        public float autoAttackIntervalTime;
        [CNName("手动攻击间隔时间")]
        public float selfAttackIntervalTime;
        [CNName("自动攻击系数")]
        public float autoAttackDamageValue = 1;
        [CNName("手动攻击倍数")]
        public float selfAttackValue = 1;
        [CNName("手动攻击显示值倍数")]
        public float selfAttackShowValue = 1;
        [CNName("特殊攻击1间隔时间最小值")]
        public float specialAttackIntervalTimeMin = 3;
        [CNName("特殊攻击1间隔时间最大值")]
        public float specialAttackIntervalTimeMax = 5;
        [CNName("对方播死亡动画时间点")]
        public float deadAniTime = 0.2f;
    }
	public BattleAttackConfig[] battleAttackConfig;
    [Serializable]
    public class RivalAttackConfig
    {
        [CNName("高于玩家档次")]
        public int index;
        [CNName("攻击系数")]
        public float attactValue = 1;
    }
    public RivalAttackConfig[] rivalAttackConfig;
    [Serializable]
    public class RivalAttackOnTimeConfig
    {
        [CNName("进入对战次数小值")]
        public int pkNumMin;
        [CNName("进入对战次数大值")]
        public int pkNumMax;
        [CNName("攻击系数")]
        public float attackPKValue;
    }
    public RivalAttackOnTimeConfig[] rivalAttackOnTimeConfig;
    [Serializable]
    public class BattleRankRefreshConfig {
        [CNName("对战排行榜刷新时间")]
        public float battleRankRefreshTime;
        [CNName("积分刷新最小值")]
        public int refreshPointAddMin;
        [CNName("积分刷新最大值")]
        public int refreshPointAddMax;
    }
    [CNName("对战排行榜刷新配置")]
    public BattleRankRefreshConfig battleRankRefreshConfig;
    [Serializable]
    public class RankRewardData {
        [CNName("奖励最小排名")]
        public int minRankIndex;
        [CNName("奖励最大排名")]
        public int maxRankIndex;
        [CNName("奖励类型")]
        public Constant.T_IitemType itemType;
        [CNName("奖励数目")]
        public int nums;
    }
    public RankRewardData[] rankRewardData;
    [Serializable]
    public class ChampionShipPointConfigOnPlayer {
        [CNName("玩家积分控制最小值")]
        public int playerPiontMin;
        [CNName("玩家积分控制最大值")]
        public int playerPointMax;
        [CNName("积分浮动基数")]
        public int championshipPointBase;
        [CNName("积分浮动最小值(0-1)")]
        public float pointMinFlagRange;
        [CNName("积分浮动最大值(0-1)")]
        public float pointMaxFlagRange;
        [CNName("积分减量最小值")]
        public int pointSubtractMin;
        [CNName("积分减量最大值")]
        public int pointSubtractMax;
    }
    /// <summary>
    /// Scanned in array order, and the first bracket whose [playerPiontMin, playerPointMax]
    /// contains the player's points wins. If brackets overlap, the earlier one applies; if none
    /// matches, generated points fall back to the entry's existing value.
    /// </summary>
    public ChampionShipPointConfigOnPlayer[] pointConfigOnPlayer;
    [CNName("排行榜玩家名称刷新时间")]
    public float refreshBankPlayerNameTime;
    [Serializable]
    public class RefreshBankPlayerNameConfig {
        [CNName("刷新排名之间玩家名称")]
        public bool beRefresh;
        [CNName("重新生成玩家名称")]
        public bool beCreateNew;
        [CNName("排名区间—高")]
        public int rankMinIndex;
        [CNName("排名区间—低")]
        public int rankMaxIndex;
        [CNName("概率(0-1)")]
        public float changeRange;
    }
    public RefreshBankPlayerNameConfig[] refreshBankPlayerName;
    /// <summary>
    /// After SortBattleRankData this is in descending point order, so slot i shows rank i + 1. Its
    /// contents are written to PlayerPrefs under "battleDataRankList" + index.
    /// </summary>
    List<BattleObjData> battleDataRankList;
    [NonSerialized]
	public BattleObjData mRivalData;
    [NonSerialized]
    public bool beHasRival;
    [NonSerialized]
    public int playerChampionshipPoint;
    [NonSerialized]
    public int playerBattleRankIndex;
    /// <summary>
    /// Holds the points value from the last time the board was rebuilt for the player.
    /// RefreshBattleRankOnPlayer compares its bracket with the current one to decide whether a
    /// rebuild is needed.
    /// </summary>
    int lastPlayerChampionshipPoint;
    int lastPlayerBattleRankIndex;
    /// <summary>
    /// -1 means no reward is pending; otherwise it indexes rankRewardData.
    /// </summary>
    [NonSerialized]
    public int playerBattleRankRewardIndex;
    
    void Awake()
    {
        mInstance = this;
        battleDataRankList = new List<BattleObjData>();
        DontDestroyOnLoad(this.gameObject);
        // Each text asset is split on commas. GetRivalName joins one random piece from each array,
        // so both must have at least one element.
        nameX = Resources.Load("AllDatas/nameX").ToString().Split(',');
        nameM = Resources.Load("AllDatas/nameM").ToString().Split(',');
        // Static counter loaded here; InitManager sets it to zero and saves it each new day.
        enterPKNum = PlayerPrefs.GetInt("enterPKNum", 0);
    }
    private string[] nameX;
    private string[] nameM;

    public static int pkMatchRivalNum;
    public static int pkSuccessNum;
    public static int enterPKNum;

    bool beInit;
    /// <summary>
    /// beRefresh and beRefreshOnName are gates opened by the delay coroutines. beRefreshOnName
    /// starts false, so names are refreshed on the first Update after init.
    /// </summary>
    bool beRefresh;
    float updateRefreshTM;
    bool beRefreshOnName;
    void Update()
    {
        // Update does nothing until InitManager has run, because the board and configs are not
        // loaded before then.
        if (!beInit) return;
        RefreshBattleRank();
        RefreshBattleRankName();
    }
    public void InitManager()
    {
        beInit = true;
        // Saved data is read first, so the branch below can tell whether a board already exists.
        ReadRivalData();
        ReadBattleRankData();
        playerChampionshipPoint = PlayerPrefs.GetInt("playerChampionshipPoint", 0);
        lastPlayerChampionshipPoint = PlayerPrefs.GetInt("lastPlayerChampionshipPoint", 0);
        playerBattleRankIndex = PlayerPrefs.GetInt("playerBattleRankIndex", 0);
        playerBattleRankRewardIndex = PlayerPrefs.GetInt("playerBattleRankRewardIndex", -1);
        if (CheckNewDay() || InitSet.self.beTestRankReward)
        {
            enterPKNum = 0;
            PlayerPrefs.SetInt("enterPKNum", enterPKNum);
            // The previous rank is captured before it is reset below, so
            // CheckPlayerBattleRankReward judges the reward by the old standing.
            lastPlayerBattleRankIndex = playerBattleRankIndex;
            CheckPlayerBattleRankReward();
            battleDataRankList.Clear();
            // The second argument forces points to 0. This also runs RefreshPlayerBattleRankIndex,
            // whose value is then set back to 0 just below.
            SetPlayerChampionshipPoint(0, 0);
            lastPlayerChampionshipPoint = 0;
            PlayerPrefs.SetInt("lastPlayerChampionshipPoint", lastPlayerChampionshipPoint);
            playerBattleRankIndex = 0;
            PlayerPrefs.SetInt("playerBattleRankIndex", playerBattleRankIndex);
            // Built after points are zeroed, so GetChampionshipPoints chooses the bracket that
            // holds 0 points.
            CreatNewBattleRank();            
        }
        else
        {
            // If the day has not changed, the saved board is reused. A new one is built only if
            // nothing was saved; then the board is refit if the player's points bracket has
            // changed.
            if (battleDataRankList.Count <= 0)
            {
                CreatNewBattleRank();
            }
            RefreshBattleRankOnPlayer();
        }
        SortBattleRankData();
        // Starts the first delay for the point refresh. RefreshBattleRank restarts it each time it
        // runs.
        StartCoroutine(DelayRefreshBattleRank());
        updateRefreshTM = 0;
        pkMatchRivalNum = PlayerPrefs.GetInt("pkMatchRivalNum", 0);
    }

    public void SetPlayerChampionshipPoint(int add, int setValue = -1)
    {
        // In test mode each gain is multiplied by ten. A setValue other than -1 then overrides the
        // sum entirely; for example, (0, 0) resets to 0.
        playerChampionshipPoint += add*(InitSet.self.beTestRankReward ? 10 : 1);
        if (setValue != -1)
        {
            playerChampionshipPoint = setValue;            
        }
        PlayerPrefs.SetInt("playerChampionshipPoint", playerChampionshipPoint);
        RefreshPlayerBattleRankIndex();
    }

    public void CheckPlayerBattleRankReward()
    {
        playerBattleRankRewardIndex = -1;
        if (rankRewardData != null)
        {
            for (int i = 0; i < rankRewardData.Length; i++)
            {
                // The first range whose bounds include the previous rank is chosen. For example,
                // with ranges [1,3] and [4,10], rank 5 picks index 1. A rank that no range covers
                // leaves -1.
                if (rankRewardData[i].maxRankIndex >= lastPlayerBattleRankIndex && rankRewardData[i].minRankIndex <= lastPlayerBattleRankIndex)
                {
                    playerBattleRankRewardIndex = i;
                    break;
                }
            }
        }
        PlayerPrefs.SetInt("playerBattleRankRewardIndex", playerBattleRankRewardIndex);
    }

    string curDataTime = string.Empty;

    private bool CheckNewDay()
    {
        // Returns false when no server date is available, unless InitSet.self.beInter is set. A
        // day counts as new whenever the stored date string differs from AldeniaManager's, and the
        // new string is saved straight away.
        if (AldeniaManager.self.dataTime == null) return false;
        if (!AldeniaManager.self.beGetDateTime && !InitSet.self.beInter) return false;
        curDataTime = PlayerPrefs.GetString("BattleModeCurDataTime");
        if (!curDataTime.Equals(AldeniaManager.self.dataTime))
        {
            curDataTime = AldeniaManager.self.dataTime;
            PlayerPrefs.SetString("BattleModeCurDataTime", curDataTime);
            return true;
        }
        return false;
    }

    void CreatNewBattleRank()
    {
        int lastPoint = 0;
        battleDataRankList.Clear();
        for (int i = 0; i < battleRankNum; i++)
        {
            BattleObjData newRival = new BattleObjData();
            newRival.name = GetRivalName();
            // lastPoint carries the previous entry's points forward, so each entry after the first
            // is built by subtracting from the one above it, giving a falling sequence.
            newRival.championshipPoints = GetChampionshipPoints(i, newRival.championshipPoints, lastPoint);
            lastPoint = newRival.championshipPoints;
            battleDataRankList.Add(newRival);
        }
        SaveBattleRankData();
    }

    /// <summary>
    /// Finds the player's points bracket. Entry 0 gets championshipPointBase times a random float
    /// in [pointMinFlagRange, pointMaxFlagRange]; later entries get lastPoint minus a random int in
    /// [pointSubtractMin, pointSubtractMax], with a floor of 1. The result is never below the
    /// championshipPoint passed in, so existing points never go down.
    /// </summary>
    int GetChampionshipPoints(int index, int championshipPoint, int lastPoint)
    {
        float newPoint = 0;
        int curConfigIndex = -1;
        for (int i = 0; i < pointConfigOnPlayer.Length; i++)
        {
            if (playerChampionshipPoint <= pointConfigOnPlayer[i].playerPointMax && playerChampionshipPoint >= pointConfigOnPlayer[i].playerPiontMin)
            {
                curConfigIndex = i;
                break;
            }
        }
        if (curConfigIndex >= 0)
        {
            if (index == 0)
            {
                // Example: a base of 1000 with a range of 0.8 to 1.2 gives 800 to 1200 for the top
                // entry, truncated to int on return.
                newPoint = pointConfigOnPlayer[curConfigIndex].championshipPointBase * UnityEngine.Random.Range(pointConfigOnPlayer[curConfigIndex].pointMinFlagRange, pointConfigOnPlayer[curConfigIndex].pointMaxFlagRange);
            }
            else
            {
                // Unity's integer Random.Range excludes its max, so the + 1 makes pointSubtractMax
                // reachable. For example, 900 minus a value from 10 to 20 gives 880 to 890.
                newPoint = lastPoint - UnityEngine.Random.Range(pointConfigOnPlayer[curConfigIndex].pointSubtractMin, pointConfigOnPlayer[curConfigIndex].pointSubtractMax + 1);
                if (newPoint <= 0) newPoint = 1;
            }            
        }
        if (championshipPoint > newPoint) return championshipPoint;
        return (int)newPoint;
    }

    void ReadBattleRankData()
    {
        // A missing count reads as 0, which leaves the list empty, and InitManager then builds a
        // new board.
        int num = PlayerPrefs.GetInt("battleDataRankListCount");
        for (int i = 0; i < num; i++)
        {
            BattleObjData newRival = new BattleObjData();
            newRival.ReadData("battleDataRankList" + i.ToString());
            battleDataRankList.Add(newRival);
        }
    }

    void SaveBattleRankData()
    {
        PlayerPrefs.SetInt("battleDataRankListCount", battleDataRankList.Count);
        for (int i = 0; i < battleDataRankList.Count; i++)
        {
            battleDataRankList[i].SaveData("battleDataRankList" + i.ToString());
        }
    }

    /// <summary>
    /// Orders entries by descending points by comparing each slot i with every slot j. Entries are
    /// swapped by copying contents, not references, so only the fields BattleObjData.Copy transfers
    /// change slots; roleI and rankIndex stay with the slot. The player's rank is recomputed at the
    /// end.
    /// </summary>
    void SortBattleRankData()
    {
        BattleObjData temp = new BattleObjData();
        for (int i = 0; i < battleDataRankList.Count; i++)
        {
            BattleObjData rankItemI = battleDataRankList[i];
            for (int j = 0; j < battleDataRankList.Count; j++)
            {
                BattleObjData rankItemJ = battleDataRankList[j];
                if (rankItemI.championshipPoints > rankItemJ.championshipPoints)
                {
                    temp.Copy(rankItemJ);
                    battleDataRankList[j].Copy(rankItemI);
                    battleDataRankList[i].Copy(temp);
                }
            }
        }
        UpdatePlayerBattleRankIndex();
    }

    void RefreshBattleRank()
    {
        // Runs only after DelayRefreshBattleRank has reopened the gate, and never in test mode.
        // Restarting the coroutine straight away makes this run about once every
        // battleRankRefreshTime.
        if (!beRefresh || InitSet.self.beTestRankReward) return;
        beRefresh = false;
        StartCoroutine(DelayRefreshBattleRank());
        for (int i = 0; i < battleDataRankList.Count; i++)
        {
            // The integer Random.Range excludes refreshPointAddMax. Every entry gains points, and
            // the board is saved and then re-sorted, since gains are not equal.
            battleDataRankList[i].championshipPoints += UnityEngine.Random.Range(battleRankRefreshConfig.refreshPointAddMin, battleRankRefreshConfig.refreshPointAddMax);
        }
        SaveBattleRankData();
        SortBattleRankData();
    }

    IEnumerator DelayRefreshBattleRank()
    {
        // Waits through Data.self.GameDelayTime, then reopens the gate that RefreshBattleRank
        // checks.
        yield return StartCoroutine(Data.self.GameDelayTime(battleRankRefreshConfig.battleRankRefreshTime));
        beRefresh = true;
    }

    void RefreshBattleRankName()
    {
        if (beRefreshOnName)
        {
            return;
        }
        beRefreshOnName = true;
        StartCoroutine(DelayRefreshBattleRankOnName());
        // Sorting first makes the configured rank ranges refer to the current order.
        SortBattleRankData();

        for (int i = 0; i < refreshBankPlayerName.Length; i++)
        {
            RefreshBankPlayerNameConfig refreshRank = refreshBankPlayerName[i];
            int minI = refreshRank.rankMinIndex;
            // Each range's upper bound is clamped to the last slot; the lower bound is used as
            // configured.
            int maxI = refreshRank.rankMaxIndex < battleDataRankList.Count ? refreshRank.rankMaxIndex : battleDataRankList.Count - 1;
            for (int j = minI; j <= maxI; j++)
            {
                float value = UnityEngine.Random.Range(0, 1f);
                // Swap mode exchanges names only within [minI, maxI], so the set of names in that
                // range is unchanged. Create mode draws fresh names instead. Swap takes priority
                // when both are set. Each entry changes with probability changeRange.
                if (refreshRank.beRefresh)
                {                    
                    if (value < refreshRank.changeRange)
                    {
                        int swapI = UnityEngine.Random.Range(minI, maxI + 1);
                        string tempName = battleDataRankList[j].name;
                        battleDataRankList[j].name = battleDataRankList[swapI].name;
                        battleDataRankList[swapI].name = tempName;
                    }
                }
                else if(refreshRank.beCreateNew && value < refreshRank.changeRange)
                {
                    battleDataRankList[j].name = GetRivalName();
                }
            }
        }
        SaveBattleRankData();
    }

    IEnumerator DelayRefreshBattleRankOnName()
    {
        yield return StartCoroutine(Data.self.GameDelayTime(refreshBankPlayerNameTime));
        beRefreshOnName = false;
    }

    /// <summary>
    /// Rebuilds board points only when the player's current points fall in a different config
    /// bracket from lastPlayerChampionshipPoint. Both values match no bracket (-1 and -1) counts as
    /// the same bracket. Skipped in test mode.
    /// </summary>
    public void RefreshBattleRankOnPlayer()
    {
        if (InitSet.self.beTestRankReward) return;

        int curConfigIndex = -1;
        int lastConfigIndex = -1;
        for (int i = 0; i < pointConfigOnPlayer.Length; i++)
        {
            if (playerChampionshipPoint <= pointConfigOnPlayer[i].playerPointMax && playerChampionshipPoint >= pointConfigOnPlayer[i].playerPiontMin)
            {
                curConfigIndex = i;
                break;
            }
        }

        for (int i = 0; i < pointConfigOnPlayer.Length; i++)
        {
            if (lastPlayerChampionshipPoint <= pointConfigOnPlayer[i].playerPointMax && lastPlayerChampionshipPoint >= pointConfigOnPlayer[i].playerPiontMin)
            {
                lastConfigIndex = i;
                break;
            }
        }
        if (curConfigIndex == lastConfigIndex) return;
        lastPlayerChampionshipPoint = playerChampionshipPoint;
        PlayerPrefs.SetInt("lastPlayerChampionshipPoint", lastPlayerChampionshipPoint); 
        int  lastPoint = 0;
        for (int i = 0; i < battleDataRankList.Count; i++)
        {
            // Uses the same downward chain as CreatNewBattleRank. Because GetChampionshipPoints
            // keeps the larger value, this can raise entries but never lower them.
            battleDataRankList[i].championshipPoints = GetChampionshipPoints(i, battleDataRankList[i].championshipPoints, lastPoint);
            lastPoint = battleDataRankList[i].championshipPoints;
        }
        SaveBattleRankData();
        SortBattleRankData();
    }

    public BattleObjData GetBattleRankItem(int i)
    {
        // Returns null if the list is missing or i is at or past its end.
        if (battleDataRankList == null || i >= battleDataRankList.Count) return null;
        return battleDataRankList[i];
    }
    
    void ReadRivalData()
    {
        // A stored 1 means a rival was saved by GetRival; it is then reloaded under the
        // "mRivalData" key.
        beHasRival = PlayerPrefs.GetInt("beHasRival") == 0 ? false : true;
        if (beHasRival)
        {
            mRivalData = new BattleObjData();
            mRivalData.ReadData("mRivalData");
        }
    }

    public void ClearRivalData()
    {
        beHasRival = false;
        PlayerPrefs.SetInt("beHasRival",beHasRival? 1 : 0);
        mRivalData = null;
    }

    public void GetRival()
    {
        // Read before GetRivalRoleI increases pkMatchRivalNum, so the match that makes the count
        // reach 2 still uses the narrower fight range.
        bool beAfterTwoMatches = pkMatchRivalNum >= 2;
        mRivalData = new BattleObjData();
        float curPlayerFight = RoleCostData.self.getRoleFight(RoleType.T_Tank, Data.self.curPlayerI, Data.self._savePlayers[Data.self.curPlayerI].level);
        mRivalData.name = GetRivalName();
        mRivalData.roleI = GetRivalRoleI(Data.self.curPlayerI);
        MatchRivalConfig pkConfig = matchRivalConfig[Data.self.curPlayerI];
        // The target fight is drawn from [fight × (1 − minBattlePercent), fight × (1 +
        // maxBattlePercent)], and the upper part is used only after two matches. Example: fight
        // 1000 with minBattlePercent 0.2 gives 800 to 1000 early, and 800 to 1100 later if
        // maxBattlePercent is 0.1.
        float targetFight = UnityEngine.Random.Range(curPlayerFight - curPlayerFight * pkConfig.minBattlePercent, curPlayerFight + curPlayerFight * (beAfterTwoMatches ? pkConfig.maxBattlePercent : 0));
        int targetBattleNum = (int)targetFight;
        // The starting gap equals the target itself, so a level is taken only if it comes closer
        // than that. Otherwise level and battleNum stay at 0.
        int nearestGap = targetBattleNum;
        for (int i = 0; i < RoleCostData.self.MaxLevel; i++)
        {
            int levelBattleNum = RoleCostData.self.getRoleFight(RoleType.T_Tank, mRivalData.roleI, i);
            if(nearestGap > Mathf.Abs(targetBattleNum - levelBattleNum))
            {
                nearestGap = Mathf.Abs(targetBattleNum - levelBattleNum);
                mRivalData.level = i;
                mRivalData.battleNum = levelBattleNum;
            }
        }
        beHasRival = true;
        PlayerPrefs.SetInt("beHasRival", beHasRival ? 1 : 0);
        mRivalData.SaveData("mRivalData");
    }

    private string GetRivalName()
    {
        return nameX[UnityEngine.Random.Range(0, nameX.Length)] + nameM[UnityEngine.Random.Range(0, nameM.Length)];
    }

    private int GetRivalRoleI(int playerI)
    {
        MatchRivalConfig pkConfig = matchRivalConfig[playerI];
        int rivalI = playerI;
        // The window runs from max(0, playerI − minRivalIndex) to min(MaxPlayer − 1, playerI +
        // maxRivalIndex). Example: playerI 5, offsets 2 and 3, MaxPlayer 10 gives 3 to 8.
        int _minIndex = rivalI - pkConfig.minRivalIndex < 0 ? 0 : rivalI - pkConfig.minRivalIndex;
        int _maxIndex = rivalI + pkConfig.maxRivalIndex < Data.MaxPlayer ? rivalI + pkConfig.maxRivalIndex : Data.MaxPlayer - 1;

        // The first two matches pick a role below the window, or below playerI when the window
        // starts at 0. If playerI is 0, Range(0, 0) returns 0. The count is saved so this phase
        // lasts across sessions.
        if (pkMatchRivalNum < 2)
        {
            if (_minIndex > 0)
            {
                rivalI = UnityEngine.Random.Range(0, _minIndex);
            }
            else
            {
                rivalI = UnityEngine.Random.Range(_minIndex, playerI);
            }
            pkMatchRivalNum++;
            PlayerPrefs.SetInt("pkMatchRivalNum", pkMatchRivalNum);
        }
        else if (pkSuccessNum >= 5)
        {
            pkSuccessNum = 0;
            rivalI = UnityEngine.Random.Range(_maxIndex, Data.MaxPlayer);
        }
        else
        {
            // One roll sets the odds. Example: with minRivalPercent 0.2 and maxRivalPercent 0.3, a
            // roll under 0.2 goes below, under 0.5 goes above, and anything else stays in the
            // window. A side with no room falls through to the next branch.
            float rollValue = UnityEngine.Random.Range(0, 1f);
            if (rollValue < pkConfig.minRivalPercent && _minIndex > 0)
            {
                rivalI = UnityEngine.Random.Range(0, _minIndex);
            }
            else if (rollValue < pkConfig.maxRivalPercent + pkConfig.minRivalPercent && _maxIndex < Data.MaxPlayer - 1)
            {
                rivalI = UnityEngine.Random.Range(_maxIndex, Data.MaxPlayer);
            }
            else
            {
                rivalI = UnityEngine.Random.Range(_minIndex, _maxIndex + 1);
            }
        }
        return rivalI;
    }

    /// <summary>
    /// Rank is one plus the index of the first entry with fewer points than the player. Example:
    /// points 500, 300, 100 with the player at 350 gives rank 2. If the player beats no entry, the
    /// index stays 0 and is not saved.
    /// </summary>
    public void UpdatePlayerBattleRankIndex()
    {
        int rankCount = battleDataRankList.Count;
        playerBattleRankIndex = 0;
        for(int i = 0;i < rankCount; i++)
        {
            BattleObjData rankItem = BattleModeManager.Instance.GetBattleRankItem(i);
            if (rankItem != null && BattleModeManager.Instance.playerChampionshipPoint > rankItem.championshipPoints)
            {
                playerBattleRankIndex = i + 1;
                PlayerPrefs.SetInt("playerBattleRankIndex", playerBattleRankIndex);
                break;
            }
        }
    }

    /// <summary>
    /// Guesses a rank outside the board. From 0 it jumps to 50 to 59; above 20 it falls by 0 or 1
    /// but not below 21; values from 1 to 20 are left alone.
    /// </summary>
    void RefreshPlayerBattleRankIndex()
    {
        if (playerBattleRankIndex == 0)
        {
            playerBattleRankIndex = 50 + UnityEngine.Random.Range(0,10);
        }
        else if (playerBattleRankIndex > 20)
        {
            playerBattleRankIndex -= UnityEngine.Random.Range(0, 2);
            if (playerBattleRankIndex <= 20)
            {
                playerBattleRankIndex = 21;
            }
        }
        PlayerPrefs.SetInt("playerBattleRankIndex", playerBattleRankIndex);
    }

    public void GetRankRewardData()
    {
        // Grants the reward, shows it and plays the sound only for a valid index. The pending
        // index is cleared in every case, so each reward can be claimed once.
        if (playerBattleRankRewardIndex >= 0 && playerBattleRankRewardIndex < rankRewardData.Length)
        {
            Data.self.upateGameSaveData(rankRewardData[playerBattleRankRewardIndex].itemType, rankRewardData[playerBattleRankRewardIndex].nums);
            PanelLotteryGet.OpenPanel();
            PanelLotteryGet.self.SetRewardItem(rankRewardData[playerBattleRankRewardIndex].itemType, rankRewardData[playerBattleRankRewardIndex].nums);
            SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_PkReward);
        }
        playerBattleRankRewardIndex = -1;
        PlayerPrefs.SetInt("playerBattleRankRewardIndex", playerBattleRankRewardIndex);
    }
}

/// <summary>
/// Data for one opponent or leaderboard entry, stored in PlayerPrefs under a caller-chosen key
/// prefix followed by the field name.
/// </summary>
public class BattleObjData
{
    public string name;
    public int roleI;
    public int level;
    public int battleNum;
    public int championshipPoints;
    public bool bePlayer;
    public int rankIndex;

    public BattleObjData()
    {

    }

    /// <summary>
    /// Copies name, level, battleNum, championshipPoints and bePlayer only. roleI and rankIndex
    /// stay unchanged, which SortBattleRankData relies on when it swaps slots.
    /// </summary>
    public void Copy(BattleObjData rivalData)
    {
        name = rivalData.name;
        level = rivalData.level;
        battleNum = rivalData.battleNum;
        championshipPoints = rivalData.championshipPoints;
        bePlayer = rivalData.bePlayer;
    }

    /// <summary>
    /// Writes six fields; rankIndex is not saved. ReadData reads back the same keys, and missing
    /// keys give empty or zero values.
    /// </summary>
    public void SaveData(string key)
    {
        PlayerPrefs.SetString(key + "name", name);
        PlayerPrefs.SetInt(key + "roleI", roleI);
        PlayerPrefs.SetInt(key + "battleNum", battleNum);
        PlayerPrefs.SetInt(key + "level", level);
        PlayerPrefs.SetInt(key + "championshipPoints", championshipPoints);
        PlayerPrefs.SetInt(key + "bePlayer", bePlayer? 1 : 0);
    }

    public void ReadData(string key)
    {
        name = PlayerPrefs.GetString(key + "name");
        level = PlayerPrefs.GetInt(key + "level");
        roleI = PlayerPrefs.GetInt(key + "roleI");
        battleNum = PlayerPrefs.GetInt(key + "battleNum");
        championshipPoints = PlayerPrefs.GetInt(key + "championshipPoints");
        bePlayer = PlayerPrefs.GetInt(key + "bePlayer") == 0 ? false : true;
    }
}

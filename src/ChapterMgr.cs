/*
 * Runs one chapter at a time. loadGameLevel picks the scene, and the LoadLevel coroutine waits for
 * the loading panel, resets Data's battle counters and this object's spawn state, spawns the tank
 * and its follower outside PK mode, and opens GamePanel. In normal mode, once GameStart is set,
 * Update counts pooled enemies that died or went inactive as kills. It spawns by timer or by wave
 * according to the chapter's ChapterTargetType and calls GamePanel.showGameWin when the target is
 * met. The reward getters read the same chaptersCtrl entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The chapter table and the running chapter: loads a chapter's scene with the chosen tank and
/// plane, spawns its enemies and boss from the object pool, and calls the win when its target is met.
/// </summary>
public class ChapterMgr : MonoBehaviour
{
    public enum EnemyCreatType
    {
        Time,
    }

    [Serializable]
    public class StarsCondition
    {
        public int conditionNum;
    }

    /// <summary>
    /// One entry per chapter, indexed by the chapter number, both in loadGameLevel and through
    /// Data.self.selectChapterI.
    /// </summary>
    [Serializable]
    public class ChapterContrl
    {
        public ChapterTargetType chapterType;
        public int chapterLv;
        public ChapterBossEnum bossEnum;
        public int resuceAnimalNum;
        public int resuceAnimalModeNums;
        public float limitTime;
        public StarsCondition[] levelStarsCondition;
        public BoosHpConfigue[] BossHpConfigues;
        // Enemy prefabs (Resources names) spawned in turn; enemyNum is the size of a wave, or the
        // kills before the boss comes.
        public string[] enemies;
        public int enemyNum;
        public float endPosZ;
        public int rewardCoins;
        public int rewardDiamond;
        public GameItem rewardDebris;
    }

    public static ChapterMgr self;
    public ChapterContrl[] chaptersCtrl;
    // Boss prefab names by ChapterBossEnum.
    public string[] bossNames;
    public Conversation conversation;
    public float enemyCreatTm = 2f;
    /// <summary>
    /// Caps timed spawns only; a wave in Resuce_Animal_Mode spawns its full enemyNum whatever this
    /// cap is.
    /// </summary>
    public int maxLiveEnemyNum = 3;
    /// <summary>
    /// Spawn distance along z ahead of the player; each further enemy in a batch goes 3 units
    /// beyond the previous one.
    /// </summary>
    public float enemyCreatDis = 30f;

    [NonSerialized] public bool GameStart;
    [NonSerialized] public EnemyCreatType CurEnemyCreatType = EnemyCreatType.Time;
    [NonSerialized] public float CurLimitTm;
    [NonSerialized] public Enemy CurLockBoss;
    [NonSerialized] public int CurResucedEnemyNum;
    [NonSerialized] public int CurResucedEnemyWaveNum;

    /// <summary>
    /// Enemies spawned here that have not yet been counted as kills.
    /// </summary>
    List<Biont> liveEnemies = new List<Biont>();
    /// <summary>
    /// Rotates through chapter.enemies: with three names, spawns 0, 1, 2, 3 use names 0, 1, 2, 0.
    /// It is reset only when a level loads, not per wave.
    /// </summary>
    int creatEnemyI;
    int killEnemyNum;
    float creatTm;
    bool beBossCreat;
    bool beDialogueAsked;

    void Awake()
    {
        self = this;
        // LoadLevel runs as a coroutine on this object across the scene load, and it would stop if
        // the object were destroyed with the old scene.
        DontDestroyOnLoad(gameObject);
    }

    public void loadGameLevel(int chapterI)
    {
        // chapterI is zero-based, so chapter 2 loads "Level3". PK and endless modes replace the
        // scene name but still read the chapter table with chapterI.
        string sceneName = "Level" + (chapterI + 1);
        if (Data.self.curGameMode == GameMode.对战模式)
            sceneName = "PKLevel";
        else if (Data.self.curGameMode == GameMode.无尽模式)
            sceneName = "EndLessLevel";
        StartCoroutine(LoadLevel(chapterI, sceneName));
    }

    IEnumerator LoadLevel(int chapterI, string sceneName)
    {
        // Keeps Update from spawning or judging the target while the scene loads.
        GameStart = false;
        UiMgr.self.panelLoading.openPanel();
        // The new scene must exist first, since CameraMgr.self below comes from its camera.
        yield return StartCoroutine(UiMgr.self.panelLoading.StartLoadScene(sceneName));
        UiMgr.self.panelLoading.gameObject.SetActive(false);

        Data.self.isGameWin = false;
        Data.self.isGameOver = false;
        Data.self.curAttackBossNum = 0;
        Data.self.curGroundEnemyBionts.Clear();
        Data.self.curSkyEnemyBionts.Clear();
        Data.self.ClearFlagMonsterDir();
        // The time is copied, so the countdown in Update never changes the table.
        CurLimitTm = chaptersCtrl[chapterI].limitTime;
        CurResucedEnemyNum = 0;
        CurResucedEnemyWaveNum = 0;
        CurLockBoss = null;
        liveEnemies.Clear();
        creatEnemyI = 0;
        killEnemyNum = 0;
        creatTm = 0;
        beBossCreat = false;
        beDialogueAsked = false;

        // PK mode makes no tank or follower here.
        if (Data.self.curGameMode != GameMode.对战模式)
        {
            Player player = Instantiate(GamePlayers.self.players[Data.self.curPlayerI], Vector3.zero, Quaternion.identity);
            CameraMgr.self.SetFollowTarget(player.transform);
            Instantiate(GamePlayers.self.followCs[Data.self.curFollowCI], Vector3.zero, Quaternion.identity);
        }
        GamePanel.OpenPanel();
        // The card tip shows the cards picked on the goal panel (the shield card raises its shield here).
        if (Data.self.curGameMode == GameMode.普通模式)
        {
            GamePanel.self.SetShowCardTip(true);
        }
    }

    public void ShowDialogue(RoleType roleType, Vector3 pos)
    {
        // With dialogues switched off the player goes on as if the line had been spoken.
        if (InitSet.self.beCancleDialog)
        {
            Player.self.isCanShowDialogue = true;
            return;
        }
        conversation.gameObject.SetActive(true);
        conversation.conversation(roleType, pos);
    }

    void Update()
    {
        // In PK mode, or with no player yet, neither the opening line nor the target logic runs.
        if (!GamePanel.bePanelActive() || Data.self.curGameMode == GameMode.对战模式 || !Player.self)
            return;
        // Once the tank has driven in, the opening line is asked for; the player starts the game
        // after it.
        if (!beDialogueAsked && Player.self.curStateType == Player.StateEnum.Move)
        {
            beDialogueAsked = true;
            Player.self.isCanShowDialogue = true;
        }
        if (!GameStart || Data.self.curGameMode != GameMode.普通模式)
            return;

        ChapterContrl chapter = chaptersCtrl[Data.self.selectChapterI];
        // Counting kills before the switch lets this frame's deaths count toward the target.
        CountKills();
        switch (chapter.chapterType)
        {
            case ChapterTargetType.Resuce_Boss:
                // Enemies spawn on the timer until enemyNum kills, then the boss spawns once with
                // index enemyNum; with enemyNum 5 it appears 30 + 15 = 45 units ahead. The win
                // comes when curAttackBossNum falls to 0 or below, and BossFly.SetDead lowers it.
                if (!beBossCreat && killEnemyNum >= chapter.enemyNum)
                {
                    beBossCreat = true;
                    GamePanel.self.SetShowBossCome();
                    CreatEnemy(bossNames[(int)chapter.bossEnum], chapter.enemyNum);
                }
                else if (!beBossCreat)
                    CreatByTime(chapter);
                if (beBossCreat && Data.self.curAttackBossNum <= 0)
                    GamePanel.self.showGameWin();
                break;
            case ChapterTargetType.Resuce_Animal:
                // Every counted kill counts as one rescue.
                CurResucedEnemyNum = killEnemyNum;
                CreatByTime(chapter);
                if (CurResucedEnemyNum >= chapter.resuceAnimalNum)
                    GamePanel.self.showGameWin();
                break;
            case ChapterTargetType.Resuce_Animal_Mode:
                // A new wave starts only when no spawned enemy is left. The win check comes before
                // the increment, so with resuceAnimalModeNums 3 the win comes when the third wave
                // is cleared.
                if (liveEnemies.Count == 0)
                {
                    if (CurResucedEnemyWaveNum >= chapter.resuceAnimalModeNums)
                    {
                        GamePanel.self.showGameWin();
                        break;
                    }
                    CurResucedEnemyWaveNum++;
                    GamePanel.self.showAnimalWavesNear(CurResucedEnemyWaveNum, chapter.resuceAnimalModeNums);
                    for (int i = 0; i < chapter.enemyNum; i++)
                        CreatEnemy(chapter.enemies[creatEnemyI++ % chapter.enemies.Length], i);
                }
                break;
            case ChapterTargetType.Limit_Time:
                // Counts down; surviving until zero wins, and the value is clamped at 0.
                CurLimitTm -= Time.deltaTime;
                CreatByTime(chapter);
                if (CurLimitTm <= 0)
                {
                    CurLimitTm = 0;
                    GamePanel.self.showGameWin();
                }
                break;
            case ChapterTargetType.Reach_End:
                CreatByTime(chapter);
                // Won when the tank's z reaches the chapter's endPosZ.
                if (Player.self.myTF.position.z >= chapter.endPosZ)
                    GamePanel.self.showGameWin();
                break;
        }
    }

    // A spawned enemy that died or was put back in the pool counts as a kill.
    void CountKills()
    {
        // Walks backwards so that RemoveAt does not skip the element after a removed one.
        for (int i = liveEnemies.Count - 1; i >= 0; i--)
        {
            // An enemy put back in the pool is inactive, so it counts as a kill even if it was not
            // marked dead.
            if (liveEnemies[i].isDead || !liveEnemies[i].gameObject.activeInHierarchy)
            {
                liveEnemies.RemoveAt(i);
                killEnemyNum++;
            }
        }
    }

    void CreatByTime(ChapterContrl chapter)
    {
        creatTm += Time.deltaTime;
        // The timer keeps running while the cap is full, so an enemy spawns on the first frame a
        // slot frees; with enemyCreatTm 2, spawns come at least 2 seconds apart.
        if (creatTm < enemyCreatTm || liveEnemies.Count >= maxLiveEnemyNum)
            return;
        creatTm = 0;
        // Using the live count as the index places the new enemy beyond those already alive.
        CreatEnemy(chapter.enemies[creatEnemyI++ % chapter.enemies.Length], liveEnemies.Count);
    }

    void CreatEnemy(string prefabName, int i)
    {
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        Vector3 pos = Player.self.myTF.position + new Vector3(0, 0, enemyCreatDis + i * 3f);
        // Spawned from the pool, turned 180 degrees about y so that it faces back toward the
        // player.
        GameObject go = Data.self.objectPool.SetSpawn(prefab, pos, Quaternion.Euler(0, 180, 0));
        liveEnemies.Add(go.GetComponent<Biont>());
    }

    public int getChapterRewardCoins(int chapterI)
    {
        return chaptersCtrl[chapterI].rewardCoins;
    }

    public int getChapterRewardDiamond(int chapterI)
    {
        return chaptersCtrl[chapterI].rewardDiamond;
    }

    // A copy, so the settle screen's slot never writes into the table.
    public GameItem getChapterRewardDebris(int chapterI)
    {
        GameItem item = new GameItem();
        item.itemType = chaptersCtrl[chapterI].rewardDebris.itemType;
        item.itemNum = chaptersCtrl[chapterI].rewardDebris.itemNum;
        return item;
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The endless level: once the player has driven in, waves of pooled enemies follow one another,
/// each a bit larger and of a higher level, and every bossWave-th wave a chapter boss alone; a cleared wave is a won
/// station that adds its reward, then the next comes.
/// </summary>
public class EndLessModeMgr : MonoBehaviour
{
    public static EndLessModeMgr Instance;
    // Enemy prefabs (Resources names) spawned in turn.
    public string[] enemies;
    // Boss prefab (a Resources name, as in ChapterMgr.bossNames) and the waves it comes on (every bossWave-th).
    public string bossName;
    public int bossWave;
    public int firstWaveEnemyNum = 3;
    public int waveAddEnemyNum = 1;
    public int startEnemyLevel;
    public float stationTm = 3f;
    public float enemyCreatDis = 30f;
    // Shown at the station between two waves.
    public GameObject stationObj;
    // Earned at each station: coins, debris, diamonds (PanelEndLessSettle's first slots); flowers come from the flower event.
    public int[] stationReward;

    [System.NonSerialized] public int waveNum;
    [System.NonSerialized] public int curEnemyLevel;
    [System.NonSerialized] public float moveDistance;
    [System.NonSerialized] public float playerPosZ;

    List<Biont> liveEnemies = new List<Biont>();
    bool bePlayerIn;
    bool beAtStation;
    int creatEnemyI;

    void Awake()
    {
        Instance = this;
        stationObj.SetActive(false);
        Data.self.endLessRewardItemData = new int[4];
    }

    public void SetPlayerComeIn()
    {
        Player.self.StartEndlessModePosCalculation();
        bePlayerIn = true;
    }

    void Update()
    {
        if (!bePlayerIn || !ChapterMgr.self.GameStart || beAtStation)
            return;
        moveDistance = Player.self.GetPlayerMoveDis();
        for (int i = liveEnemies.Count - 1; i >= 0; i--)
        {
            if (liveEnemies[i].isDead || !liveEnemies[i].gameObject.activeInHierarchy)
                liveEnemies.RemoveAt(i);
        }
        if (liveEnemies.Count > 0)
            return;
        if (waveNum == 0)
            CreatWave();
        else
            StartCoroutine(Station());
    }

    IEnumerator Station()
    {
        beAtStation = true;
        stationObj.SetActive(true);
        GamePanel.self.showGameWin();
        for (int i = 0; i < stationReward.Length; i++)
            Data.self.endLessRewardItemData[i] += stationReward[i];
        Data.self.endLessRewardItemData[3] += PanelFlowerExchange.GetFlowerForEndLevel(Data.self.selectChapterI, true);
        yield return new WaitForSeconds(stationTm);
        stationObj.SetActive(false);
        // A boss's arena door opens again, so that the tank drives on to the next wave.
        CameraMgr.self.SetDoor(true, Vector3.zero, Vector3.zero);
        GamePanel.self.beGameWinAni = false;
        Data.self.beBtnDisable = false;
        Player.self.IsDisControl = false;
        beAtStation = false;
        CreatWave();
    }

    void CreatWave()
    {
        waveNum++;
        // The roles TipRewardRole counts down to: plane 1 at wave 10, then tank 4 at wave 20, each if not owned yet.
        if (waveNum == 10 && (int)Data.self._saveFollowC[1].level <= 0)
            Data.self.UpRoleLv(RoleType.T_Plane, 1, 1);
        else if (waveNum == 20 && (int)Data.self._savePlayers[4].level <= 0)
            Data.self.UpRoleLv(RoleType.T_Tank, 4, 1);
        GamePanel.self.tipRewardRole.SetShowTipRewardRole();
        curEnemyLevel = startEnemyLevel + waveNum - 1;
        Data.self.beEndLessBoss = waveNum % bossWave == 0;
        if (Data.self.beEndLessBoss)
            GamePanel.self.SetShowBossCome();
        int enemyNum = Data.self.beEndLessBoss ? 1 : firstWaveEnemyNum + waveAddEnemyNum * (waveNum - 1);
        for (int i = 0; i < enemyNum; i++)
        {
            GameObject prefab = Resources.Load(Data.self.beEndLessBoss ? bossName : enemies[creatEnemyI++ % enemies.Length]) as GameObject;
            Vector3 pos = Player.self.myTF.position + new Vector3(0, 0, enemyCreatDis + i * 3f);
            liveEnemies.Add(Data.self.objectPool.SetSpawn(prefab, pos, Quaternion.Euler(0, 180, 0)).GetComponent<Biont>());
        }
    }
}

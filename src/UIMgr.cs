/*
 * Persistent UI manager reached through the static self. Start applies the saved music setting and
 * activates the InitGame panel. Update sends Escape to the newest handler in PanelAction, which
 * UIMgrControl fills and empties as panels enable and disable, and resets the joystick and attack
 * button when nothing is pressed. It also loads panels onto the canvas by name, tracks the game
 * state, converts anchor names to canvas positions and rescales transforms for the screen aspect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using LitJson;


public class UiMgr : MonoBehaviour
{
    public enum DialogueEnum
    {
        StartDia,
        EndDia,
        BossDia,
        TriggerDia,

    }
    public enum DialogueType
    {
        Player,
        FollowT,
        FollowC,
        Enemy
    }

    [Serializable]
    public class DialogueOfRole
    {
        public DialogueType speaker;
        [TextArea(1, 2)]
        public string word;
    }

    [Serializable]
    public class SkillAudio
    {
        public AudioClip[] audioClips;
    }
    public enum NumSpriteEnum
    {
        Yellow,
        Red,
        White,
        Green,
        CoinsNum,
        RMBNum,
        LevelNum,
        LvNum,
        HurtNum,
        PowerNum,
        RMB_YellowNum,
        HeartNum,
        BossHp,
        WaveNum,
        HitNum,
        TargetNum,
        ChapterNum,
        RMB_Blue,
        DistanceNum,
        EndLessWaveNum,
        EndLessWaveNum1,
        PKDownCount
    }
    public GameObject uiCanvas;
    RectTransform uiCanvasTF;
    [System.NonSerialized]
    public GameStateEnum curGameState;
    public PanelLoading panelLoading;
    public PanelShowTips panelShowTips;
    public SkillAudio[] playerSkillAudios;
    public AudioClip gameBgAudio;
    public AudioClip BossBgAudio;
    public static UiMgr self;

    public Camera UICamera;

    public bool isNonShowHpTF;
    public bool IsPlayerInSkill;
    public static string UiResPath = string.Empty;
    /// <summary>
    /// Used as a stack: Update calls only the last entry, so the most recently enabled panel
    /// answers Escape.
    /// </summary>
    public List<System.Action> PanelAction = new List<System.Action>();//界面按钮
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Set in Awake so other scripts can use UiMgr.self from their Start onward.
        self = this;

    }
    void Start()
    {
        if (Payment.self.GetIsMusicOn())
        {
            SoundEffectMgr.self.SetAllSoundPlay();
        }
        else
        {
            SoundEffectMgr.self.SetAllSoundStop();
        }
        Transform panelTF = GetPanel("InitGame");
        if (panelTF != null && !panelTF.gameObject.activeSelf)
        {
            panelTF.gameObject.SetActive(true);
        }
    }
    void Update()
    {
        // Escape is ignored during a payment, while the teaching panel is up or while the loading
        // panel shows; with an empty list it does nothing.
        if (Input.GetKeyDown(KeyCode.Escape) && !Payment.self.isPaying && !PanelTeach.bePanelActive()
            && !self.panelLoading.gameObject.activeSelf)
        {
            if (PanelAction.Count > 0)
                PanelAction[PanelAction.Count - 1]();
        }

        // With no finger on screen and the left mouse button up, the active game panel's joystick
        // and attack button are reset on every frame.
        if (Input.touchCount <= 0 && !Input.GetMouseButton(0) && GamePanel.bePanelActive())
        {
            GamePanel.self.SetJoySticMove();
            GamePanel.self.AttackBtnUp();
        }

    }
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            if (GamePanel.self && GamePanel.self.gameObject.activeSelf)
            {
                // Pausing stops a running game only if timeScale is not already 0 and the game is
                // not over; prefs are saved on every pause and resume.
                if (Time.timeScale != 0f && !Data.self.isGameOver)
                {
                    GamePanel.self.stopGame();
                }
            }
        }
        PlayerPrefs.Save();
    }
    void OnApplicationQuit()
    {
        PlayerPrefs.Save();
    }
    //-----//
    public void setShadowColor(Transform _trans, bool beshadowchild)
    {
        // Tints the Image, if any, to RGB 0.7 with full alpha. With beshadowchild true, it repeats
        // this for every descendant by recursion.
        var img = _trans.GetComponent<Image>();

        if (img)
            img.color = Color.gray;
        if (img)
            img.color = new Color(0.7f, 0.7f, 0.7f, 1f);

        int childcount = beshadowchild ? _trans.childCount : 0;
        for (int i = 0; i < childcount; i++)
        {
            setShadowColor(_trans.GetChild(i), beshadowchild);
        }
    }
    public void SetGameState(GameStateEnum newStateEnum, bool change)
    {
        // With change true, the panel for the current state is closed first; ST_GamePanel needs
        // nothing.
        if (change)
        {
            switch (curGameState)
            {
                case GameStateEnum.ST_MainMenu:
                    // 退出主菜单
                    PanelMainMenu.self.exitPanel();
                    break;
                case GameStateEnum.ST_GamePanel:
                    // 退出游戏界面
                    break;
            }
        }
        switch (newStateEnum)
        {
            case GameStateEnum.ST_MainMenu:
                PanelMainMenu.OpenPanel();

                break;

            case GameStateEnum.ST_GamePanel:
                break;
        }
        // Assigned last, so the exit switch above still sees the previous state.
        curGameState = newStateEnum;
    }
    /// <summary>
    /// 确定模式  载入资源区
    /// </summary>    
    /// <returns></returns>
    public void loadGameData(bool beShowGoal, bool beShowEndlessGoal)
    {
        // With a pool already set, chapter selection opens at once; otherwise the loading panel
        // loads the pool first.
        if (Data.self.objectPool)
        {
            PanelSelectChapter.OpenPanel(beShowGoal, beShowEndlessGoal);
        }
        else
        {
            self.panelLoading.SetLoadGamePool();
        }
    }
    IEnumerator LoadDataScene()
    {
        // Loads the Data scene behind the loading panel, then fetches the Pool on the ObjectPool
        // object and opens chapter selection with both goal flags false.
        yield return StartCoroutine(loadChapterScene("Data"));
        Data.self.objectPool = GameObject.Find("ObjectPool").GetComponent<Pool>();
        PanelSelectChapter.OpenPanel(false, false);
    }
    IEnumerator loadChapterScene(string sceneName)
    {
        // Shows the loading panel, forces a garbage collection, waits for the scene load coroutine
        // and then hides the panel.
        self.panelLoading.openPanel();
        System.GC.Collect();
        yield return StartCoroutine(self.panelLoading.StartLoadScene(sceneName));
        self.panelLoading.gameObject.SetActive(false);

    }
    public Transform GetPanel(string panelName)
    {
        // Reuses a canvas child of that name; otherwise it instantiates the Resources asset of
        // that name under the canvas, keeping its local layout.
        Transform _PanelTransform = self.uiCanvas.transform.Find(panelName);
        if (_PanelTransform)
            return _PanelTransform;

        GameObject panelObj = GameObject.Instantiate(Resources.Load(panelName)) as GameObject;

        if (panelObj)
        {
            panelObj.transform.SetParent(self.uiCanvas.transform, false);
            return panelObj.transform;
        }
        return null;
    }
    public Vector3 SetPosInCanvas(SetInCanvas setIn, Vector3 offestV3)
    {
        if (uiCanvasTF == null)
        {
            uiCanvasTF = uiCanvas.GetComponent<RectTransform>();
        }
        // Adds the canvas anchored position to the offset, then shifts by half the canvas size
        // toward the named edge or corner; other values add no shift. Example: a 960 by 540 canvas
        // with Left_Top, zero offset and zero position gives (-480, 270, 0).
        Vector3 posV3 = offestV3;
        Vector3 halfSizeV3 = new Vector3(uiCanvasTF.sizeDelta.x / 2, uiCanvasTF.sizeDelta.y / 2, 0);
        posV3 += uiCanvasTF.anchoredPosition3D;
        if (setIn == SetInCanvas.Left_Top)
        {
            posV3 += new Vector3(-halfSizeV3.x, halfSizeV3.y, 0);
        }
        else if (setIn == SetInCanvas.Left_Center)
        {
            posV3 += new Vector3(-halfSizeV3.x, 0, 0);
        }
        else if (setIn == SetInCanvas.Left_Bottom)
        {
            posV3 += new Vector3(-halfSizeV3.x, -halfSizeV3.y, 0);
        }
        else if (setIn == SetInCanvas.Right_Top)
        {
            posV3 += new Vector3(halfSizeV3.x, halfSizeV3.y, 0);
        }
        else if (setIn == SetInCanvas.Right_Center)
        {
            posV3 += new Vector3(halfSizeV3.x, 0, 0);
        }
        else if (setIn == SetInCanvas.Right_Bottom)
        {
            posV3 += new Vector3(halfSizeV3.x, -halfSizeV3.y, 0);
        }
        else if (setIn == SetInCanvas.Top_Center)
        {
            posV3 += new Vector3(0, halfSizeV3.y, 0);
        }
        else if (setIn == SetInCanvas.Bottom_Center)
        {
            posV3 += new Vector3(0, -halfSizeV3.y, 0);
        }
        return posV3;
    }
    public static void SetSpriteCustom(Image im, Sprite sp)
    {
        // A null sprite disables the Image rather than showing an empty one; any other sprite
        // re-enables it.
        if (sp == null)
        {
            im.enabled = false;
        }
        else
        {
            im.enabled = true;
            im.sprite = sp;
        }
    }

    /// <summary>
    /// 场景自适应
    /// </summary>
    public void SetAdjustScene(Transform[] tfs)
    {
        if (tfs == null)
        {
            return;
        }
        // Scales x and y by the device aspect over the 960 by 540 reference aspect. Example: 2340
        // by 1080 gives 2.1667 over 1.7778, a factor of about 1.219. Each call multiplies the
        // current scale again.
        float f_scene_width = 960f;
        float f_scene_height = 540f;

        float f_screen_width = 0;
        float f_screen_height = 0;

        f_screen_width = Screen.width;
        f_screen_height = Screen.height;

        float f_standard_aspect = f_scene_width / f_scene_height;
        float f_device_aspect = f_screen_width / f_screen_height;

        float f_adjust_aspect_scale = f_device_aspect / f_standard_aspect;

        for (int i = 0; i < tfs.Length; i++)
        {
            tfs[i].localScale = new Vector3(tfs[i].localScale.x * f_adjust_aspect_scale, tfs[i].localScale.y * f_adjust_aspect_scale, tfs[i].localScale.z);
        }

        Debug.LogError(string.Format("scene_width:{0}    scene_height:{1}",f_screen_width,f_screen_height));
        Debug.LogError(string.Format("standard_aspect:{0}    device_aspect:{1}", f_standard_aspect, f_device_aspect));
        Debug.LogError(string.Format("aspect:{0}", f_adjust_aspect_scale));
    }
}

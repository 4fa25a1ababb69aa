/*
 * Plays the main menu's intro once: the background clip, then the logo clip, then the button
 * groups sliding into place with DOTween, after which the main menu panel accepts clicks. Awake
 * records each button's anchored position as its resting spot. OnEnable plays the full intro on
 * the first enable only, and every later enable takes the skip path. Update drives a small state
 * machine by polling animator states until initAniOver is set, and PanelMainMenu reads that flag
 * to start its own follow-up steps.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MainMenuInitAni : MonoBehaviour
{
    public PanelMainMenu panelManiMenu;
    public Animator logoAni;
    public Animator backGroundAni;
    public RectTransform btnGroupTopTF;
    public RectTransform btnGroupBottomTF;
    public RectTransform btnBackTF;
    public RectTransform btnStartTF;
    public RectTransform btnControlTF;
    AnimatorStateInfo logoStateInfo;
    AnimatorStateInfo backStateInfo;
    Vector3 posGroupTop;
    Vector3 posGroupBottom;
    Vector3 posBack;
    Vector3 posStart;
    Vector3 posControl;


    /// <summary>
    /// Intro step: 0 waits for the background clip, 1 waits for the logo clip, and -1 means the
    /// button coroutine has started, so polling stops.
    /// </summary>
    int aniState;
    [System.NonSerialized]
    public bool initAniOver;
    /// <summary>
    /// True only until the first OnEnable, so re-enabling the menu shows it at once in its final
    /// state instead of replaying the intro.
    /// </summary>
    bool showInitAni = true;
    private void Awake()
    {
        // The resting positions must be read before any tween moves the buttons, because InitAni
        // offsets each button from its stored position and slides it back there.
        posGroupTop = new Vector3(btnGroupTopTF.anchoredPosition3D.x, btnGroupTopTF.anchoredPosition3D.y, btnGroupTopTF.anchoredPosition3D.z);
        posGroupBottom = new Vector3(btnGroupBottomTF.anchoredPosition3D.x, btnGroupBottomTF.anchoredPosition3D.y, btnGroupBottomTF.anchoredPosition3D.z);
        posBack = new Vector3(btnBackTF.anchoredPosition3D.x, btnBackTF.anchoredPosition3D.y, btnBackTF.anchoredPosition3D.z);
        posStart = new Vector3(btnStartTF.anchoredPosition3D.x, btnStartTF.anchoredPosition3D.y, btnStartTF.anchoredPosition3D.z);
        posControl = new Vector3(btnControlTF.anchoredPosition3D.x, btnControlTF.anchoredPosition3D.y, btnControlTF.anchoredPosition3D.z);

    }
    void OnEnable()
    {
        // The flag is cleared after the call, so only the first enable gets the animated path.
        ShowInitAni(showInitAni);
        showInitAni = false;

    }

    void Update()
    {
        // After the intro is over, Update does nothing more each frame.
        if (initAniOver)
        { }
        else
        {
            UpdateAni();
        }
    }
    /// <summary>
    /// 初始动画
    /// </summary>
    /// <param name="show"></param>
    public void ShowInitAni(bool show)
    {
        // Skip path: StateI = 1 is the same value the animated path sets at the end, and the logo
        // and buttons are shown, so both paths leave the menu in one final state.
        if (show == false)
        {
            initAniOver = true;
            panelManiMenu.canClick = true;
            backGroundAni.SetInteger("StateI", 1);
            logoAni.SetInteger("StateI", 1);
            logoAni.gameObject.SetActive(true);
            btnGroupTopTF.gameObject.SetActive(true);
            btnGroupBottomTF.gameObject.SetActive(true);
            btnBackTF.gameObject.SetActive(true);
            btnStartTF.gameObject.SetActive(true);
            btnControlTF.gameObject.SetActive(true);
            return;
        }
        // Animated path: the logo and all buttons start hidden, and aniState 0 makes UpdateAni
        // wait for the background clip first.
        initAniOver = false;
        backGroundAni.gameObject.SetActive(true);
        logoAni.gameObject.SetActive(false);
        btnGroupTopTF.gameObject.SetActive(false);
        btnGroupBottomTF.gameObject.SetActive(false);
        btnBackTF.gameObject.SetActive(false);
        btnStartTF.gameObject.SetActive(false);
        btnControlTF.gameObject.SetActive(false);
        aniState = 0;
    }

    void UpdateAni()
    {
        switch (aniState)
        {
            case 0:
                backStateInfo = backGroundAni.GetCurrentAnimatorStateInfo(0);
                // A normalizedTime of 1 or more means the "Animals" state has played through at
                // least once. Until then the check repeats every frame.
                if (backStateInfo.IsName("Animals") && (backStateInfo.normalizedTime >= 1.0f))
                {
                    aniState = 1;
                    // Raising StateI moves the background animator on, and activating the logo
                    // object starts the logo clip that step 1 waits on.
                    backGroundAni.SetInteger("StateI", 1);
                    logoAni.gameObject.SetActive(true);
                }
                break;
            case 1:
                logoStateInfo = logoAni.GetCurrentAnimatorStateInfo(0);
                if (logoStateInfo.IsName("logo") && (logoStateInfo.normalizedTime >= 1.0f))
                {
                    // aniState becomes -1 before the coroutine starts, so later frames fall to
                    // default and InitAni is started only once.
                    aniState = -1;
                    logoAni.SetInteger("StateI", 1);
                    StartCoroutine(InitAni());
                }
                break;
            default://最终
                break;
        }
    }
    /// <summary>
    /// 初始化动画的动画
    /// </summary>
    IEnumerator InitAni()
    {
        btnGroupTopTF.gameObject.SetActive(true);
        // Each button jumps to an offset from its resting spot and tweens back over 0.3 s. The top
        // group starts 200 units left, the back button 200 units right, and the start and control
        // buttons 400 units below.
        btnGroupTopTF.anchoredPosition3D = new Vector3(posGroupTop.x - 200, posGroupTop.y, posGroupTop.z);
        btnGroupTopTF.DOAnchorPos3D(posGroupTop, 0.3f);

        btnBackTF.gameObject.SetActive(true);
        btnBackTF.anchoredPosition3D = new Vector3(posBack.x + 200, posBack.y, posBack.z);
        btnBackTF.DOAnchorPos3D(posBack, 0.3f);

        btnGroupBottomTF.gameObject.SetActive(true);
        btnGroupBottomTF.anchoredPosition3D = new Vector3(posGroupBottom.x - 200, posGroupBottom.y, posGroupBottom.z);
        btnGroupBottomTF.DOAnchorPos3D(posGroupBottom, 0.3f);

        btnStartTF.gameObject.SetActive(true);
        btnStartTF.anchoredPosition3D = new Vector3(posStart.x, posStart.y - 400, posStart.z);
        btnStartTF.DOAnchorPos3D(posStart, 0.3f);

        btnControlTF.gameObject.SetActive(true);
        btnControlTF.anchoredPosition3D = new Vector3(posControl.x, posControl.y - 400, posControl.z);
        btnControlTF.DOAnchorPos3D(posControl, 0.3f);

        // The 0.5 s wait outlasts the 0.3 s tweens, so clicks are enabled only after every button
        // has settled.
        yield return new WaitForSeconds(0.5f);
        panelManiMenu.canClick = true;
        initAniOver = true;
    }
}

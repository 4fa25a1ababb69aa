/*
 * Runs the boot sequence from startup into the main menu. It can play one-time intro animations,
 * then shows a progress bar while two scenes load in turn, UIScene and then Clear. LoadAni is a
 * per-frame state machine, and in stage 4 UpdateLoad advances the bar and sequences the two loads
 * with paired started/finished flags. After the second load it hands the UI pools and teaching
 * panel to shared singletons and opens the main menu. It then deactivates itself, which destroys
 * the object through OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class InitGame : MonoBehaviour
{

    public Transform animation1TF;
    public Transform animation2TF;
    public Transform progress;
    public Animator animation1, animation2;
    public AnimatorStateInfo curAnimatorState;
    float DisplayProgress = 0.05f;
    public Transform btnBack;

    public Image progaressIma;
    public Text ProgressText;

    public Transform particle_load, particle_end, progressparticle;
    public bool ShowAniAgain;

    /// <summary>
    /// Stays false for two seconds after Awake, and BtnBack ignores presses until then.
    /// </summary>
    bool beCanClick;

    int loadState = 0;
    bool beShowAnimation;
    Vector3 disPoint, initPoint;
    AsyncOperation SceneAsyncOperation;

    /// <summary>
    /// Gate for UpdateLoad. It is set when the second intro animation ends, 1.5 seconds after a
    /// start that skips the intro, or by BtnBack.
    /// </summary>
    bool beUpdateLoad;
    bool beLoadUiScene;
    bool beStartLoadUiScene;
    bool beLoadClear;
    bool beStartLoadClear;

    private void Awake()
    {
        beCanClick = false;
        StartCoroutine(beClickDelay());
    }

    private void OnDisable()
    {
        // Deactivation is how the loader finishes, so turning it off also removes this object,
        // which DontDestroyOnLoad would otherwise keep.
        DestroyObject(gameObject);
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        beShowAnimation = PlayerPrefs.GetString("beShowAnimation") == "1" ? true : false;

        StepLoggerManager.Instance.SendStep(2);
        // Only a launch without the saved flag, or one with ShowAniAgain, plays the intro; the
        // flag is written at once, so later launches start at stage 3.
        if (!beShowAnimation || ShowAniAgain)
        {
            animation1TF.gameObject.SetActive(true);
            animation2TF.gameObject.SetActive(false);
            progress.gameObject.SetActive(false);

            beShowAnimation = true;
            PlayerPrefs.SetString("beShowAnimation", beShowAnimation ? "1" : "0");

            loadState = 0;
        }
        else
        {
            animation1TF.gameObject.SetActive(false);
            animation2TF.gameObject.SetActive(false);
            progress.gameObject.SetActive(true);
            loadState = 3;
            beUpdateLoad = false;
            // The skip path still waits 1.5 seconds before the bar starts moving.
            StartCoroutine(BeUpdateLoad());
        }

        initPoint = new Vector3(particle_load.position.x, particle_load.position.y, particle_load.position.z);
        disPoint = particle_end.position - particle_load.position;

        SoundEffectMgr.self.SetPlayBgAC(SoundEffectMgr.self.M_BG_Menu);

        progaressIma.fillAmount = DisplayProgress;
        ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";

    }

    IEnumerator beClickDelay()
    {
        yield return new WaitForSeconds(2f);
        beCanClick = true;
    }

    IEnumerator BeUpdateLoad()
    {
        yield return new WaitForSeconds(1.5f);
        beUpdateLoad = true;
    }


    void Update()
    {
        LoadAni();
    }

    void LoadAni()
    {

        switch (loadState)
        {
            case 0:
                animation1TF.gameObject.SetActive(true);
                animation2TF.gameObject.SetActive(false);
                progress.gameObject.SetActive(false);
                loadState = 1;

                break;

            case 1:
                curAnimatorState = animation1.GetCurrentAnimatorStateInfo(0);
                if (curAnimatorState.normalizedTime >= 1)
                {
                    loadState = 2;

                    animation1TF.gameObject.SetActive(false);
                    animation2TF.gameObject.SetActive(true);
                    progress.gameObject.SetActive(false);


                }
                break;

            case 2:
                curAnimatorState = animation2.GetCurrentAnimatorStateInfo(0);
                if (curAnimatorState.normalizedTime >= 1)
                {
                    loadState = 3;

                    animation1TF.gameObject.SetActive(false);
                    animation2TF.gameObject.SetActive(false);
                    progress.gameObject.SetActive(true);

                    beUpdateLoad = true;
                }
                break;

            case 3:
                // This stage lasts one frame: it hides the back button and reports step 3 a single
                // time before moving on to stage 4.
                animation1TF.gameObject.SetActive(false);
                animation2TF.gameObject.SetActive(false);
                progress.gameObject.SetActive(true);
                btnBack.gameObject.SetActive(false);
                loadState = 4;

                StepLoggerManager.Instance.SendStep(3);

                break;

            case 4:
                UpdateLoad();
                progaressIma.fillAmount = DisplayProgress;
                ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";

                break;
        }

        updateParticleLoad();
    }

    void UpdateLoad()
    {
        if (!beUpdateLoad)
            return;
        // Below 0.9 both increments apply, so the bar gains 0.03 per frame (0.05, 0.08, 0.11 ...).
        // From 0.9 it gains 0.01 per frame until it passes 0.98.
        if (DisplayProgress < 0.9f)
            DisplayProgress += 0.02f;
        if (DisplayProgress <= 0.98f)
            DisplayProgress += 0.01f;
        else if (DisplayProgress <= 0.99f)
        {
            // Above 0.98 and up to 0.99 nothing increments, so the bar holds while the loads run.
            // Each load has a started flag and a finished flag, so it is begun once and then
            // polled every frame.
            if (!beLoadUiScene)
            {

                if (!beStartLoadUiScene)
                {

                    StartCoroutine(LoadGame("UIScene"));
                    beStartLoadUiScene = true;
                }
                else
                {
                    // StartCoroutine runs LoadGame up to its first yield immediately, so
                    // SceneAsyncOperation is already set when polling starts on the next frame.
                    if (SceneAsyncOperation != null && !SceneAsyncOperation.isDone)
                    {

                    }
                    else
                    {
                        beLoadUiScene = true;
                    }
                }
            }
            else
            {
                if (!beLoadClear)
                {
                    if (!beStartLoadClear)
                    {
                        StartCoroutine(LoadGame("Clear"));
                        beStartLoadClear = true;
                    }
                    else
                    {

                        if (SceneAsyncOperation != null && !SceneAsyncOperation.isDone)
                        {

                        }
                        else
                        {
                            // Reaching this branch means Clear has finished loading. loadState -1
                            // matches no case, so LoadAni stops stepping while the object winds
                            // down.
                            beLoadUiScene = true;
                            loadState = -1;
                            if (PanelCarport.self)
                                PanelCarport.self.gameObject.SetActive(false);
                            // Deactivating triggers OnDisable and its destroy, but the rest of
                            // this block still runs in this call because Unity defers object
                            // destruction to the end of the frame.
                            gameObject.SetActive(false);
                            // The pools are found by name in the loaded scenes, and the UI pool is
                            // reparented under the UI canvas without keeping its world position.
                            Data.self.uiPool = GameObject.Find("UiPool").GetComponent<Pool>();
                            Data.self.uiPool.transform.SetParent(UiMgr.self.uiCanvas.transform, false);
                            Data.self.pathPool = GameObject.Find("PathPool").GetComponent<Pool>();

                            // PanelTeach.self is assigned only when the canvas has a direct child
                            // named PanelTeach.
                            var t = UiMgr.self.uiCanvas.transform.Find("PanelTeach");
                            if (t)
                                PanelTeach.self = t.GetComponent<PanelTeach>();

                            PanelMainMenu.OpenPanel();
                        }
                    }
                }
            }
        }
    }

    IEnumerator LoadGame(string name_scene)
    {
        SceneAsyncOperation = Application.LoadLevelAsync(name_scene);
        yield return SceneAsyncOperation;
    }

    public void BtnBack()
    {
        if (!beCanClick)
            return;
        // Jumps to the progress setup stage and enables the bar at once, skipping both animations
        // and the 1.5 second wait.
        loadState = 3;
        beUpdateLoad = true;
    }

    void updateParticleLoad()
    {
        progressparticle.position = new Vector3(initPoint.x + disPoint.x * progaressIma.fillAmount, progressparticle.position.y, progressparticle.position.z);
    }

}

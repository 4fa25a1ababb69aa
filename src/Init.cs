/*
 * Drives a boot screen on a persistent object. It plays two intro animations once, then fills a
 * progress bar frame by frame and starts loading the UIScene scene. Start picks the entry stage
 * from a PlayerPrefs flag, and Update steps the loadState machine in LoadAni every frame.
 * updateParticleLoad then keeps a marker aligned with the bar's fill, and BtnBack skips the intro
 * by jumping straight to the progress stage.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class Init : MonoBehaviour
{

    public Transform animation1TF;
    public Transform animation2TF;
    public Transform progress;
    public Animator animation1, animation2;
    public AnimatorStateInfo curAnimatorState;
    /// <summary>
    /// Shown progress as a 0 to 1 fill; it starts at 0.05, so the bar reads 5% before any stepping.
    /// </summary>
    float DisplayProgress = 0.05f;
    public Transform btnBack;

    public Image progaressIma;
    public Text ProgressText;

    public Transform particle_load, particle_end, progressparticle;
    public bool ShowAniAgain;

    /// <summary>
    /// Stages are 0 intro setup, 1 first animation, 2 second animation, 3 progress setup and 4
    /// filling the bar.
    /// </summary>
    int loadState = 0;
    bool beShowAnimation;
    Vector3 disPoint, initPoint;
    AsyncOperation SceneAsyncOperation;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // The flag counts as shown only when the stored string is "1"; any other stored value or a
        // missing key leaves the intro to play.
        beShowAnimation = PlayerPrefs.GetString("beShowAnimation") == "1" ? true : false;

        if (!beShowAnimation || ShowAniAgain)
        {
            animation1TF.gameObject.SetActive(true);
            animation2TF.gameObject.SetActive(false);
            progress.gameObject.SetActive(false);

            // Saving the flag here means the intro plays only on a launch that finds it unset, or
            // whenever ShowAniAgain is on.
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
        }

        initPoint = new Vector3(particle_load.position.x, particle_load.position.y, particle_load.position.z);
        // The end-minus-start offset lets updateParticleLoad place the marker at any fraction of
        // the bar.
        disPoint = particle_end.position - particle_load.position;

        SoundEffectMgr.self.SetPlayBgAC(SoundEffectMgr.self.M_BG_Menu);

        progaressIma.fillAmount = DisplayProgress;
        ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";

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
                // normalizedTime reaches 1 once layer 0 has played its current state through a
                // single time; the next stage then swaps which animation root is visible.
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

                }
                break;
            case 3:
                animation1TF.gameObject.SetActive(false);
                animation2TF.gameObject.SetActive(false);
                progress.gameObject.SetActive(true);
                btnBack.gameObject.SetActive(false);
                loadState = 4;


                break;

            case 4:

                // The bar gains 0.01 per frame rather than per second, so from 0.05 it takes about
                // 93 frames to pass 0.97, and the wall-clock time depends on frame rate.
                if (DisplayProgress <= 0.97f)
                {
                    DisplayProgress += 0.01f;

                }
                else if (DisplayProgress <= 0.98f)
                {
                    // The first frame past 0.97 starts the scene load, and the extra 0.01 step
                    // normally moves the value out of this band, so later frames skip both
                    // branches and the bar holds just under 100%.
                    StartCoroutine(LoadGame());
                    DisplayProgress += 0.01f;
                }

                progaressIma.fillAmount = DisplayProgress;
                ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";

                break;
        }

        updateParticleLoad();
    }



    IEnumerator LoadGame()
    {
        SceneAsyncOperation = Application.LoadLevelAsync("UIScene");

        // Yielding the operation suspends the coroutine until the scene load completes;
        // DontDestroyOnLoad in Start keeps this object alive through it.
        yield return SceneAsyncOperation;
    }

    IEnumerator InitGame()
    {
        float DisplayProgress = 0;
        float ToProgress = 0;

        yield return new WaitForEndOfFrame();

        SceneAsyncOperation = Application.LoadLevelAsync("UIScene");

        while (SceneAsyncOperation.isDone)
        {
            ToProgress = SceneAsyncOperation.progress;

            while (DisplayProgress < ToProgress)
            {
                DisplayProgress += 0.01f;

                progaressIma.fillAmount = DisplayProgress;
                ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";
                yield return null;
            }
        }

        ToProgress = 1;

        while (DisplayProgress < ToProgress)
        {
            DisplayProgress += 0.01f;

            progaressIma.fillAmount = DisplayProgress;
            ProgressText.text = ((int)(progaressIma.fillAmount * 100)).ToString() + "%";
            yield return null;
        }

        gameObject.SetActive(false);

        yield return null;

    }

    public void BtnBack()
    {
        // Skips both intro animations by entering the progress setup stage on the next Update.
        loadState = 3;
    }

    void updateParticleLoad()
    {
        // Only x follows the fill: at fill 0.5 the marker sits halfway along the x offset from
        // particle_load to particle_end, while its own y and z stay put.
        progressparticle.position = new Vector3(initPoint.x + disPoint.x * progaressIma.fillAmount, progressparticle.position.y, progressparticle.position.z);
    }

}

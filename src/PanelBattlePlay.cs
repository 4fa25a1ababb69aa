/*
 * Drives the in-battle HUD for PK mode. Each time it is enabled, it fills the player and rival
 * names, tank-name sprites and star-level sprites, and hides the countdown, ready and success
 * animations. Update watches the ready and success animators. When the current state of either
 * finishes its first loop, Update hides it and raises bePkReadyOver or bePkSuccessOver for other
 * code to poll. Callers set the HP labels and face animations through ShowHp and ShowFace.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelBattlePlay : PanelBase
{
    public Text playerName;
    public Image playerTankName;
    public Image playerStarLV;
    public LabelHp playerHpLab;

    public Text rivalName;
    public Image rivalTankName;
    public Image rivalLV;
    public LabelHp rivalHpLab;

    public PkDownCountAni downCountAni;
    public Animator pkReady;
    public Animator pkSuccess;
    public Animator[] pkFaces;
    public Transform pkFaceTF;
    private Animator curFaceAnimator;
    /// <summary>
    /// NonSerialized keeps these flags out of serialized scene data, so they are driven only at
    /// runtime.
    /// </summary>
    [System.NonSerialized]
    public bool bePkReadyOver = false;
    [System.NonSerialized]
    public bool bePkSuccessOver = false;

    void Awake()
    {
        SetControlPhoneBack();
    }

    void OnEnable()
    {
        // Without rival data nothing is filled, and the two completion flags keep their previous
        // values.
        if (BattleModeManager.Instance.mRivalData == null) return;

        if (playerName)
        {
            playerName.text = AldeniaManager.GetNickName();
        }

        if (playerTankName)
        {
            // Tank-name and star sprites are indexed by role index; the star level comes from that
            // tank's property entry.
            playerTankName.sprite = Constant.self.tankNamesImg[Data.self.curPlayerI];
        }

        if (playerStarLV)
        {
            playerStarLV.sprite = Constant.self.starLvImg[RoleCostData.self.tankProperty[Data.self.curPlayerI].starLv];
        }

        if (rivalName)
        {
            rivalName.text = BattleModeManager.Instance.mRivalData.name;
        }

        if (rivalTankName)
        {
            rivalTankName.sprite = Constant.self.tankNamesImg[BattleModeManager.Instance.mRivalData.roleI];
        }

        if (rivalLV)
        {
            rivalLV.sprite = Constant.self.starLvImg[RoleCostData.self.tankProperty[BattleModeManager.Instance.mRivalData.roleI].starLv];
        }

        if (downCountAni)
        {
            downCountAni.gameObject.SetActive(false);
        }

        if (pkReady)
        {
            pkReady.gameObject.SetActive(false);
        }

        if (pkSuccess)
        {
            pkSuccess.gameObject.SetActive(false);
        }

        // Reset on every enable so that a previous fight's completion doesn't carry over.
        bePkReadyOver = false;
        bePkSuccessOver = false;
    }

    void Hide()
    {
        // Hides every face animation and clears the current face reference.
        for (int i = 0; i < pkFaces.Length; i++)
        {
            pkFaces[i].gameObject.SetActive(false);
        }
        curFaceAnimator = null;
    }

    void Update()
    {
        if (pkReady && pkReady.gameObject.activeSelf)
        {
            var ani = pkReady.GetCurrentAnimatorStateInfo(0);
            // A normalizedTime of 1 means one full play of the current state; the flag is set on
            // the first frame at or past it.
            if (ani.normalizedTime >= 1)
            {
                bePkReadyOver = true;
                pkReady.gameObject.SetActive(false);
            }
        }

        if (pkSuccess && pkSuccess.gameObject.activeSelf)
        {
            var ani = pkSuccess.GetCurrentAnimatorStateInfo(0);
            if (ani.normalizedTime >= 1)
            {
                bePkSuccessOver = true;
                pkSuccess.gameObject.SetActive(false);
            }
        }
    }

    public void ShowHp(bool bePlayer, float curHp, float maxHp)
    {
        if (bePlayer)
        {
            playerHpLab.ShowHp(curHp, maxHp);
        }
        else
        {
            rivalHpLab.ShowHp(curHp, maxHp);
        }
    }

    public void ShowFace(Vector3 pos, int index, bool bePlayer)
    {
        // Indices at or beyond the number of face animators are ignored.
        if (index >= pkFaces.Length)
            return;

        // Mirroring the shared face parent on x flips the faces for the rival side.
        if (bePlayer)
            pkFaceTF.localScale = Vector3.one;
        else
            pkFaceTF.localScale = new Vector3(-1, 1, 1);

        pkFaces[index].gameObject.SetActive(true);
    }
}

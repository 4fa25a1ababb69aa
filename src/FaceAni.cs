/*
 * Plays a face-expression animation next to an object in the world, drawn on the UI layer. SetShow
 * activates only the chosen animator and mirrors it horizontally when beRight is false. It also
 * stores the target transform and plays a state picked at random from the name group for that
 * index. Update then keeps the face over the target every frame by projecting its position through
 * the main camera into the UI camera.
 */
using UnityEngine;

public class FaceAni : MonoBehaviour
{
    public Animator[] faceAnis;
    Transform worldBiontTF = null;
    Transform myTF;
    private string[] aniNames1 = new string[]
    {
        "pk_bq_ks",
        "pk_bq_ks1",
    };
    private string[] aniNames2 = new string[]
    {
        "pk_bq_gj",
        "pk_bq_gj1",
        "pk_bq_gj2",
        "pk_bq_gj3",
    };
    private string[] aniNames3 = new string[]
    {
        "pk_bq_hurt",
        "pk_bq_hurt1",
    };

    private string[] aniNames4 = new string[]
    {
        "pk_bq_fh",
    };
    void Awake()
    {
        myTF = transform;
    }
    void OnEnable()
    {
        // The scale resets on enable, and SetShow then sets the facing.
        myTF.localScale = Vector3.one;
    }
    void Update()
    {
        Vector3 tempPos = Vector3.zero;
        tempPos = Camera.main.WorldToScreenPoint(worldBiontTF.position);
        tempPos = UiMgr.self.UICamera.ScreenToWorldPoint(tempPos);
        tempPos.z = 1;
        myTF.position = tempPos;
    }

    void Hide()
    {
        for (int i = 0; i < faceAnis.Length; i++)
        {
            faceAnis[i].gameObject.SetActive(false);
        }
    }
    public void SetShow(Transform parentTF, int index, bool beRight)
    {
        gameObject.SetActive(true);
        Hide();
        faceAnis[index].gameObject.SetActive(true);
        worldBiontTF = parentTF;
        // Facing is flipped with a negative x scale rather than a rotation.
        if (beRight)
        {
            myTF.localScale = Vector3.one;
        }
        else
        {
            myTF.localScale = new Vector3(-1,1,1);
        }

        string aniKey = string.Empty;
        // Indexes 0 to 3 each select a name group; for example, index 1 picks one of four states.
        // Any other index leaves the key empty.
        switch (index)
        {
            case 0:
                aniKey = aniNames1[Random.Range(0, aniNames1.Length)];
                break;
            case 1:
                aniKey = aniNames2[Random.Range(0, aniNames2.Length)];
                break;
            case 2:
                aniKey = aniNames3[Random.Range(0, aniNames3.Length)];
                break;
            case 3:
                aniKey = aniNames4[Random.Range(0, aniNames4.Length)];
                break;
            default:
                break;
        }

        faceAnis[index].Play(aniKey);
    }
}

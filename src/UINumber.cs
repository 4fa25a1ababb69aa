/*
 * Floating number pinned to a world point in UI space. Setup stores the world position and resets
 * hurtNum to its Awake position. It then tweens hurtNum by the drift over showTime with OutCubic
 * easing and deactivates the object after showTime plus deadTime. Update maps the point through
 * the main camera to screen, then through the UI camera, with z fixed at 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class UINumber : MonoBehaviour
{
    Vector3 TFScreenPosition; //3d场景内对应的屏幕坐标
    Vector3 TFWorldPosition; //3d场景内世界坐标

    public UnityEngine.UI.Image[] NumImage;
    public UiMgr.NumSpriteEnum color;


    public Transform hurtNum;
    Vector3 inithurtNumLocalV3;
    public float showTime;
    public float deadTime;
    public float Xmove;
    public float Ymove;
    float distanceX;
    bool isStarted;
    AnimatorStateInfo CurAnimatorStateInfo;
    void Awake()
    {
        inithurtNumLocalV3 = hurtNum.localPosition;
    }
    void OnEnable()
    {
        // The first enable comes before Start, so setup waits for Start and then reruns on each
        // later enable.
        if (isStarted)
            SetInit();

    }
    void Start()
    {
        isStarted = true;
        SetInit();
    }
    void SetInit()
    {
        TFWorldPosition = transform.position;
        // A non-zero player rotation y flips the sideways drift.
        distanceX = Player.self.transform.rotation.y != 0 ? -Xmove : Xmove;
        hurtNum.localPosition = inithurtNumLocalV3;
        hurtNum.DOLocalMove(new Vector3(hurtNum.localPosition.x + distanceX, hurtNum.localPosition.y + Ymove, hurtNum.localPosition.z), showTime).SetEase(Ease.OutCubic);
        Tool.SetCoroutine(this, delegate
        {
            transform.DOKill();
            gameObject.SetActive(false);
        }, showTime + deadTime);
    }
    void Update()
    {
        if (Camera.main == null)
        {
            return;
        }
        TFScreenPosition = Camera.main.WorldToScreenPoint(TFWorldPosition);//把3d场内的世界坐标转换成屏幕坐标
        TFScreenPosition = UiMgr.self.UICamera.ScreenToWorldPoint(TFScreenPosition);//屏幕坐标转换到UI摄像机世界坐标
        TFScreenPosition.z = 1;
        transform.position = TFScreenPosition;
    }
    public void SetImaNum(int num)
    {
        SpriterNumberMgr.self.SetImageNumber(num, NumImage, color);
    }
}

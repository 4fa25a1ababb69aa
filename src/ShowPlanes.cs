using UnityEngine;

/// <summary>
/// Holds the plane models shown in the selection view and switches which one is visible.
/// </summary>
public class ShowPlanes : MonoBehaviour
{
    /// <summary>
    /// UI飞机模型
    /// </summary>
    public Transform[] uiPlane;
    /// <summary>
    /// 飞机显示组件
    /// </summary>
    public Transform[] planesItems;
    /// <summary>
    /// 摄像机TF
    /// </summary>
    public Transform cameraTF;

    /// <summary>
    /// 飞机缓存
    /// </summary>
    private Transform[] planes = new Transform[Data.MaxFollowC];

    /// <summary>
    /// 飞机旋转出去的时间
    /// </summary>
    public float MoveOutTime;

    /// <summary>
    /// 飞机旋转进来的时间
    /// </summary>
    public float MoveInTime;

    // Use this for initialization
    void Start()
    {
        CloneRole();
    }


    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 克隆角色
    /// </summary>
    private void CloneRole()
    {
        for (int i = 0; i < CommonObj.self.UiRole_Plane.Length; i++)
        {
            planes[i] = Instantiate(CommonObj.self.UiRole_Plane[i]);
            // Passing false keeps each clone's local position and scale under its slot instead of
            // its world placement.
            planes[i].SetParent(planesItems[i], false);
        }
    }

    /// <summary>
    /// 显示换角色动画时展示飞机
    /// </summary>
    public void showChangePlanes(int index)
    {
        hidePlanes();
        uiPlane[index].gameObject.SetActive(true);
        // Each shown plane is turned to 50 degrees less than the camera's yaw so it faces the same
        // way every time.
        uiPlane[index].eulerAngles = new Vector3(0, cameraTF.eulerAngles.y - 50, 0);
        SoundEffectMgr.self.SetPlayEffectAC(SoundEffectMgr.self.E_UI_Plane[index]);
    }

    /// <summary>
    /// 显示飞机
    /// </summary>
    public void showPlanes(int roleI)
    {
        hidePlanes();
        uiPlane[roleI].gameObject.SetActive(true);
    }

    /// <summary>
    /// 隐藏飞机
    /// </summary>
    private void hidePlanes()
    {
        // Every plane is hidden first so only one model is visible at a time.
        for (int i = 0; i < uiPlane.Length; i++)
        {
            uiPlane[i].gameObject.SetActive(false);
        }
    }
}

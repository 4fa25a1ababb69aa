using UnityEngine;

/// <summary>
/// 挂载到这个游戏对象上的物体  不用重复挂载
/// </summary>
public class CommonObj : MonoBehaviour {

	//### 静态变量 ###
	public static CommonObj self;

	//### 引用 ###
	public Pool objectPool;
	public Pool uiPool;
	public Pool pathPool;

	public GameObject uiHurtNumObj;

	public GameObject uiCriticalHurtNumObj;

	public GameObject BiontHpObj;

	public GameObject PlayerDialogue;

	public GameObject FlyDialogObj;

	public GameObject FlyModelChangeAni;


	////////////////////////////////////ui
	public GameObject pkFaceAni;




	[CNName ("合体动画字", false)]
	public GameObject uiHTAni;

	[CNName ("坦克无敌护盾特效", false)]
	public GameObject PlayerShieldEffect;

	[CNName ("飞机无敌护盾特效", false)]
	public GameObject PlaneShieldEffect;

	/// <summary>
	/// Length of the invincibility shield granted by a shield card.
	/// </summary>
	[CNName ("无敌护盾持续时间", false)]
	public int playerShieldCardTime;

	//无敌护盾开始计时
	[System.NonSerialized]
	public bool bePlayerShieldStartTime;


	[CNName ("对战特效", false)]
	public GameObject pkFireEffect;

	[CNName ("手机点击屏幕攻击特效", false)]
	public GameObject pkFingleEffect;

	[CNName ("对战普通特效", false)]
	public GameObject pkNomalEffect;


	public GameObject RepairAni;

	public GameObject ChangeRoleAni;

	[CNName ("合体变形镜头", false)]
	public GameObject tramsHTcameraEffect;

	[CNName ("合体飞行转动尾气", false)]
	public GameObject followCTransformRoundEffect;

	[CNName ("合体机甲解体特效", false)]
	public GameObject transformBreakEffect;


	/// <summary>
	/// Transformation and combine animations for the player vehicles.
	/// </summary>
	public GameObject[] transCombinAni;

	public Transform[] UiRole_Tank;
	public Transform[] UiRole_Plane;

	//### 单例启动 ###
	void Awake() {

		// A copy made when this scene loads again destroys itself, so the first one stays the
		// static reference and only one set lives across scene loads.
		if (self != null && self != this) {
			Destroy(gameObject);
			return;
		}
		self = this;
		// Keeps the effect, text and pool objects alive across scene loads so other scripts can
		// reach them through self.
		DontDestroyOnLoad(gameObject);

	}
}

/*
 * Keeps the game's long-lived state in one component that persists across scene loads and is
 * reached through the static self. That state covers saved role levels and HP, coins and diamonds,
 * chapter progress, purchase flags, layer masks and per-battle counters. Awake builds the arrays
 * and masks, and Start loads everything from PlayerPrefs through SetLoadData; upateGameSaveData,
 * UpRoleLv, UpdateGamePlayRoleHp and ShowKeyAchieve each end by writing the whole set back through
 * SetSaveData. The three purchase methods choose a path by cost type: RMB goes through
 * Payment.self.SetBuy, coins or diamonds are checked with costMenoyEnough and deducted with
 * upateGameSaveData, and a shortfall opens PanelRMBTips. The paid and affordable paths level the
 * role through UpRoleLv. The remaining methods read the role arrays to report owned items and pick
 * roles, and track enemies during a chapter.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
public class Data : MonoBehaviour {

	/// <summary>
	/// Sets the length of chapterStars, which Awake allocates once, so changing this after Awake
	/// does not resize the array; ShowKeyAchieve also uses it to unlock every chapter.
	/// </summary>
	[NonSerialized]public int ChapterMaxNum = 25;

 	public static Data self;
	/// <summary>
	/// Static so it can size the instance arrays _savePlayers and tankDebris in their field
	/// initializers; each slot is one tank role and uses the same index as PlayerPropertys.
	/// </summary>
	public static int MaxPlayer = 7;
	/// <summary>
	/// Sizes _saveFollowC and planeDebris the same way for plane roles, indexed like
	/// FollowCPropertys.
	/// </summary>
	public static int MaxFollowC = 6;
	[NonSerialized]public GameMode  curGameMode;
	/// <summary>
	/// A chapter number n is stored here as n - 2, and -1 is the default when nothing was saved;
	/// SetLoadData and ShowKeyAchieve both follow this mapping.
	/// </summary>
	[NonSerialized]public int savePassChapterI;
	[NonSerialized]public int selectChapterI;
	[NonSerialized]public int[]  chapterStars;
	[NonSerialized]public ObscuredBool[] saveIsSkills = new ObscuredBool[3] ;

	/// <summary>
	/// Awake fills every slot with a SavePlayer, so later code indexes without null checks. A level
	/// of 0 or below counts as not owned in GetRoleILock, GetBestRole, GetPlayerHasItems and
	/// getSettlePushRole.
	/// </summary>
	[NonSerialized]public SavePlayer[] _savePlayers = new SavePlayer[MaxPlayer];
	[NonSerialized]public SavePlayer[] _saveFollowC = new SavePlayer[MaxFollowC];

	[NonSerialized]public int tryLastPlayerI  = -1;
	/// <summary>
	/// Stays -1 until creatnewplane records the plane index that was active before a swap.
	/// </summary>
	[NonSerialized]public int tryLastFollowCI = -1;

	public Pool objectPool;
	public Pool uiPool;
	public Pool pathPool;

	#region 护盾属性
	[CNName("坦克无敌护盾特效",false)]public GameObject PlayerShieldEffect;
	[CNName("飞机无敌护盾特效",false)]public GameObject PlaneShieldEffect;
	[CNName("无敌护盾持续时间",false)]public int playerShieldCardTime;
	[NonSerialized]public bool bePlayerShieldStartTime;
	#endregion

	#region 区分层级属性
	/// <summary>
	/// Resolved by name in Awake; LayerMask.NameToLayer returns -1 when no layer has that name.
	/// </summary>
	[NonSerialized]public int playerLayer;
	[NonSerialized]public int enemyLayer;
	[NonSerialized]public int sceneLayer;

	[NonSerialized]public LayerMask playerBullentLayerMask;
	[NonSerialized]public LayerMask enemyLayerMask;
	[NonSerialized]public LayerMask sceneLayerMask;
	[NonSerialized]public LayerMask playerLayerMask;
	[NonSerialized]public LayerMask triggerLayerMask;
	#endregion

	#region 角色属性
	public PlayerProperty[] PlayerPropertys;

	public PlayerProperty[] FollowCPropertys;

    [Serializable]
    public class PlayerProperty
	{
		/// <summary>
		/// HP at level L is BaseHp + HpAddWithLevel * L, the formula used by SetLoadData, UpRoleLv
		/// and creatnewplane; for example BaseHp 100, HpAddWithLevel 20 and level 3 give 160.
		/// </summary>
		public ObscuredInt BaseHp;
		public ObscuredInt HpAddWithLevel;           
		
		public ObscuredInt BaseDamage;        
		public ObscuredInt DamageAddWithLevel;    
		
		public ObscuredInt ColliderDamage;              
		public ObscuredInt ColliderDamageAddWithLevel; 
		
		public ObscuredFloat MinDamagePercent; 
		public ObscuredFloat MaxDamagePercent; 
		
		public ObscuredInt MaxAngry;
		public ObscuredInt AngleAddWithCombo;
		
		public SkillProperty[] SkillPropertys;

        [Serializable]
        public class SkillProperty
		{
			public ObscuredFloat SkillCD;
			public AudioClip SkillAudioClip;
		}
	}

    [NonSerialized] public ObscuredInt saveCoin;
	[NonSerialized] public ObscuredInt saveDiamond;

    [Serializable]
    public class SavePlayer
    {
		public ObscuredInt  level;
	
		public ObscuredInt  Hp;
		public ObscuredInt  MaxHp;
        public ObscuredInt beTry;
    }

    [Serializable]
    public class WeaponProperty
    {
		public ObscuredInt  weaponLevel;
		public ObscuredBool isHave;
		public ObscuredBool isTempUse;
    }
    #endregion

    #region 关卡游戏状态属性

    [NonSerialized] public bool isGameWin;
	[NonSerialized] public bool isGameOver;

	[NonSerialized] public bool isEndLessReward;
	#endregion

	#region 当前玩家

	[NonSerialized] public int curPlayerI;
	
	[NonSerialized] public bool beUseCardAddCoin;
	[NonSerialized] public bool beUseCardShield;
	[NonSerialized] public bool beUseCardAddTime;

	[NonSerialized] public int  curFollowTI;
	[NonSerialized] public int  curFollowCI;
	#endregion

	#region 战斗属性

	[NonSerialized] public int  curEnemyLevelI;
	[NonSerialized] public int  curReviveNum;
	[NonSerialized] public int  curKillEnemyNum;
	[NonSerialized] public ChapterType curChapterType;

	public float curAttakEnemyNum;
	public float curAttackBossNum;
	public MonsterSnowBall curSnowBall;

	public bool isAttackMode;
	
	[NonSerialized] public float passGameUseTime;
	
	/// <summary>
	/// Live enemy lists that setAllEnemyDead walks through copies of.
	/// </summary>
	public List<Biont> curGroundEnemyBionts = new List<Biont>();
	public List<Biont> curSkyEnemyBionts    = new List<Biont>();

	#endregion

	#region VIP属性
	[NonSerialized] public ObscuredBool saveVip1;
	[NonSerialized] public ObscuredBool saveVip2;
	[NonSerialized] public ObscuredBool saveVip3;
	#endregion

	#region 礼包是否购买过属性
	[NonSerialized] public ObscuredBool saveBuyGiftQGLW;
	[NonSerialized] public ObscuredBool saveBuyGiftXYW_2;
	[NonSerialized] public ObscuredBool saveBuyGiftXZY_12;
	[NonSerialized] public ObscuredBool saveBuyGiftXLW_12;
	[NonSerialized] public ObscuredBool saveBuyGiftWDX_30;
	[NonSerialized] public ObscuredBool saveBuyGiftCJX_30;
	[NonSerialized] public ObscuredBool saveBuyGiftYSQ_20;
	[NonSerialized] public ObscuredBool saveBuyGift_001;
	#endregion

	#region 每日礼包
	[NonSerialized] public bool beShowGiftYSQBtn;
	[NonSerialized] public ObscuredBool beGiftYSQPayment;
	[NonSerialized] public int saveGiftYSQPassChapter;
	[NonSerialized] public int saveGetGiftYSQFree;
	#endregion

	#region 原体合体属性
	[NonSerialized] public bool beChangeRole1;
	[NonSerialized] public bool  beChangeRole2;
	#endregion

	#region  每日充值属性
	[NonSerialized] public int saveLastPayDayOfYear;
	[NonSerialized] public ObscuredInt saveDayPayRmbNum;
	[NonSerialized] public ObscuredInt saveAllPayRmbNum;
	#endregion


	#region 动态加载属性

	/// <summary>
	/// One debris count per role slot; upateGameSaveData adds to slots 2 and 3, and SetSaveData
	/// writes each slot under its index.
	/// </summary>
	[NonSerialized] public int[] tankDebris = new int[MaxPlayer];
	[NonSerialized] public int[] planeDebris= new int[MaxFollowC];

	#endregion

	#region 防止连续点击属性
	/// <summary>
	/// Backing flag for setenemyskilled and getenemyisskilled.
	/// </summary>
	private bool enemyisskilled=false;
	/// <summary>
	/// Gate for beCanClick; false for 0.5 seconds of real time after a granted click.
	/// </summary>
	private bool CanClick=true;
	[NonSerialized] public bool beBtnDisable ; 
	#endregion

	#region 计数属性
	[NonSerialized] public bool beLogin360;
	[NonSerialized] public bool beLoginAniZhi;

	#endregion

	#region 立绘属性
	[NonSerialized] public bool beFlyModel ;
	#endregion

	#region 游戏状态
	public bool beGameRunning;
	#endregion

	#region 无尽模式属性
	[NonSerialized] public int EnterEndLessModelNum;
	[NonSerialized] public bool beEndLessBoss;
	[NonSerialized] public int  EndLessBossWave;
	[NonSerialized] public bool BeBossComeCamera;
	
	[NonSerialized] public Monster5 curAttackFox;
	
	[NonSerialized] public int endLessAttackEnemy;

	[Tooltip("对象出屏销毁范围（x:距离屏幕上边，y:距离屏幕底部，z:距离屏幕左侧，w:距离屏幕右侧）")]
	public Vector4 ObjOutCameraRectV4=new Vector4(30 ,-30 ,-10 ,30);
	#endregion

	//无尽模式通关奖励
	[NonSerialized] public int[] endLessRewardItemData=new int[4];

	/// <summary>
	/// Maps a wave number to the enemy stored for it by setFlagMonster. This component survives
	/// scene loads, so entries stay until ClearFlagMonsterDir is called.
	/// </summary>
	private Dictionary<int,Enemy> d_FlagMonster=new Dictionary<int, Enemy>();

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// self is assigned first so other scripts can use Data.self, and DontDestroyOnLoad keeps
		// this instance and its state across scene loads.
		self = this;
		chapterStars = new int[ChapterMaxNum];
		DontDestroyOnLoad(gameObject);

		// Each slot gets an empty SavePlayer here so SetLoadData can assign its fields directly.
		for(int i = 0; i < _savePlayers.Length; i++)
		{
			_savePlayers[i]  = new SavePlayer();
		}
		for(int i = 0; i < _saveFollowC.Length; i++)
		{
			_saveFollowC[i] = new SavePlayer();
		}
		playerLayer = LayerMask.NameToLayer("Player");
		enemyLayer  = LayerMask.NameToLayer("Enemy");
		sceneLayer  = LayerMask.NameToLayer("Scene");
		
		// Each mask has only its layer's bit set; a layer index of 9, for example, gives 1 << 9 =
		// 512.
		sceneLayerMask  = 1 << sceneLayer;
		enemyLayerMask  = 1 << enemyLayer;  
		playerLayerMask = 1 << playerLayer;
	}

	void Start()
	{
		// Relies on InitSet.self being assigned before this Start runs. Deleting all PlayerPrefs
		// before SetLoadData makes every value fall back to its default, so a fresh save owns only
		// role slot 0.
		if(InitSet.self.beClearAllData)
		{
			PlayerPrefs.DeleteAll();
		}

		SetLoadData();
	}

	//存储游戏数据
	public void SetSaveData()
	{
		// Keys are built from a prefix, the slot index and a field name, so slot 2 gives
		// "Player2Level". SetLoadData reads the same keys, so both methods must change together.
		for(int i = 0; i < _savePlayers.Length; i++)
		{			
			PlayerPrefs.SetInt("Player" + i + "Level",_savePlayers[i].level);	
			PlayerPrefs.SetInt("Player" + i + "Hp",   _savePlayers[i].Hp);
			PlayerPrefs.SetInt("Player" + i + "MaxHp",_savePlayers[i].MaxHp);
			PlayerPrefs.SetInt("Player" + i + "beTry",_savePlayers[i].beTry);
		}
		// Plane slots save level, Hp and MaxHp but not beTry.
		for(int i = 0; i < _saveFollowC.Length; i++)
		{			
			PlayerPrefs.SetInt("FollowC" + i + "Level",_saveFollowC[i].level);
			PlayerPrefs.SetInt("FollowC" + i + "Hp",   _saveFollowC[i].Hp);
			PlayerPrefs.SetInt("FollowC" + i + "MaxHp",_saveFollowC[i].MaxHp);
		}
		for(int i = 0; i < chapterStars.Length; i++)
		{			
			PlayerPrefs.SetInt("chapter" + i + "Stars",chapterStars[i]);
		}
		for(int i = 0; i < tankDebris.Length; i++)
		{			
			PlayerPrefs.SetInt("tankDebris" + i,tankDebris[i]);
		}
		for(int i = 0; i < planeDebris.Length; i++)
		{			
			PlayerPrefs.SetInt("planeDebris" + i,planeDebris[i]);
		}
		PlayerPrefs.SetInt("Coin"      ,saveCoin);
		PlayerPrefs.SetInt("Diamond"   ,saveDiamond);

		PlayerPrefs.SetInt("savePassChapterI"  ,savePassChapterI);
		PlayerPrefs.SetInt("selectChapterI",selectChapterI);
		
		PlayerPrefs.SetInt("curPlayerI",curPlayerI);
		PlayerPrefs.SetInt("curFollowCI",curFollowCI);

		// Booleans are stored as 0 or 1. SetLoadData reads most of them back as true for any
		// nonzero value, but beGiftYSQPayment, beLogin360 and beLoginAniZhi count as true only
		// when the value is exactly 1.
		PlayerPrefs.SetInt("saveVip1",saveVip1 == false ? 0:1);
		PlayerPrefs.SetInt("saveVip2",saveVip2 == false ? 0:1);
		PlayerPrefs.SetInt("saveVip3",saveVip3 == false ? 0:1);

		PlayerPrefs.SetInt("saveBuyGiftQGLW",  saveBuyGiftQGLW  == false ? 0:1);
		PlayerPrefs.SetInt("saveBuyGiftXYW_2", saveBuyGiftXYW_2 == false ? 0:1);
		PlayerPrefs.SetInt("saveBuyGiftXZY_12",saveBuyGiftXZY_12 == false ? 0:1);
		PlayerPrefs.SetInt("saveBuyGiftXLW_12",saveBuyGiftXLW_12 == false ? 0:1);
		PlayerPrefs.SetInt("saveBuyGiftWDX_30",saveBuyGiftWDX_30 == false ? 0:1);
		PlayerPrefs.SetInt("saveBuyGiftCJX_30",saveBuyGiftCJX_30 == false ? 0:1);
		PlayerPrefs.SetInt("saveBuyGiftYSQ_20",saveBuyGiftYSQ_20 == false ? 0:1);
		PlayerPrefs.SetInt("saveBuyGift_001",  saveBuyGift_001  == false ? 0:1);
		// Other classes write their own keys in the same pass, so the PlayerPrefs.Save call at the
		// end flushes all of them to disk together.
		PanelSevenLogin.saveSevenLoginData();
		PlayerPrefs.SetInt("saveLastPayDayOfYear",saveLastPayDayOfYear);
		PlayerPrefs.SetInt("DayPayRmbNum",saveDayPayRmbNum);
		PlayerPrefs.SetInt("AllPayRmbNum",saveAllPayRmbNum);

		PlayerPrefs.SetInt("beGiftYSQPayment",   beGiftYSQPayment == false ? 0 : 1);
		PlayerPrefs.SetInt("saveGiftYSQPassChapter", saveGiftYSQPassChapter);
		PlayerPrefs.SetInt("saveGetGiftYSQFree", saveGetGiftYSQFree);

		TeachMgr.SaveTeachItemTimes();

		PlayerPrefs.SetInt("beLogin360",!beLogin360 ? 0 : 1);
		PlayerPrefs.SetInt("beLoginAniZhi",!beLoginAniZhi ? 0 : 1);

		StoryDialogMgr.SaveDialogFlag();

		PanelBuyMonth.SetSaveData();
		PlayerPrefs.Save();
	}

	//读取游戏数据
	public void SetLoadData()
	{
		for(int i = 0; i < _savePlayers.Length; i++)
		{			
			// Slot 0 defaults to level 1 and every other slot to 0. The HP default is computed
			// from the level just read, and because the conditional evaluates only one branch,
			// only PlayerPropertys[0] is touched; BaseHp 100 with HpAddWithLevel 20 gives 120.
			_savePlayers[i].level = PlayerPrefs.GetInt("Player" + i + "Level",(i != 0 ? 0 : 1));	
			_savePlayers[i].Hp    = PlayerPrefs.GetInt("Player" + i + "Hp",   (i != 0 ? 0 : PlayerPropertys[i].BaseHp + PlayerPropertys[i].HpAddWithLevel * _savePlayers[i].level));
			// MaxHp defaults to the Hp just loaded, so a fresh slot 0 starts at full HP.
			_savePlayers[i].MaxHp = PlayerPrefs.GetInt("Player" + i + "MaxHp",(i != 0 ? 0 : _savePlayers[i].Hp));
			// No default is passed, so a missing key reads as 0.
			_savePlayers[i].beTry = PlayerPrefs.GetInt("Player" + i + "beTry"); 
		}
		for(int i = 0; i < _saveFollowC.Length; i++)
		{			
			_saveFollowC[i].level = PlayerPrefs.GetInt("FollowC" + i + "Level",(i != 0 ? 0 : 1));
			_saveFollowC[i].Hp    = PlayerPrefs.GetInt("FollowC" + i + "Hp",   (i != 0 ? 0 : FollowCPropertys[i].BaseHp + FollowCPropertys[i].HpAddWithLevel * _saveFollowC[i].level));
			_saveFollowC[i].MaxHp = PlayerPrefs.GetInt("FollowC" + i + "MaxHp",(i != 0 ? 0 : _saveFollowC[i].Hp));
		}
		for(int i = 0; i < chapterStars.Length; i++)
		{			
			chapterStars[i] = PlayerPrefs.GetInt("chapter" + i + "Stars",0);
		}
		for(int i = 0; i < tankDebris.Length; i++)
		{			
			tankDebris[i] = PlayerPrefs.GetInt("tankDebris" + i,0);
		}
		for(int i = 0; i < planeDebris.Length; i++)
		{			
			planeDebris[i] = PlayerPrefs.GetInt("planeDebris" + i,0);
		}
		saveCoin   = PlayerPrefs.GetInt("Coin"   , 0);
		saveDiamond= PlayerPrefs.GetInt("Diamond", 0);

		savePassChapterI  = PlayerPrefs.GetInt("savePassChapterI"  , -1);//设置开启几张图
		// The InitSet override replaces the saved value after it is read; setChapterI 5 gives 3,
		// the same n - 2 mapping used by ShowKeyAchieve.
		if(InitSet.self.setChapter)
		{
			savePassChapterI = InitSet.self.setChapterI - 2;
		}
		selectChapterI = PlayerPrefs.GetInt("selectChapterI", 0);

		curPlayerI   = PlayerPrefs.GetInt("curPlayerI",0);
		curFollowCI  = PlayerPrefs.GetInt("curFollowCI",0);

		saveVip1 = PlayerPrefs.GetInt("saveVip1" , 0) == 0 ? false : true;
		saveVip2 = PlayerPrefs.GetInt("saveVip2" , 0) == 0 ? false : true;
		saveVip3 = PlayerPrefs.GetInt("saveVip3" , 0) == 0 ? false : true;

		saveBuyGiftQGLW   = PlayerPrefs.GetInt("saveBuyGiftQGLW" ,0) == 0 ? false : true;
		saveBuyGiftXYW_2  = PlayerPrefs.GetInt("saveBuyGiftXYW_2",0) == 0 ? false : true;
		saveBuyGiftXZY_12 = PlayerPrefs.GetInt("saveBuyGiftXZY_12" ,0) == 0 ? false : true;
		saveBuyGiftXLW_12 = PlayerPrefs.GetInt("saveBuyGiftXLW_12" ,0) == 0 ? false : true;
		saveBuyGiftWDX_30 = PlayerPrefs.GetInt("saveBuyGiftWDX_30" ,0) == 0 ? false : true;
		saveBuyGiftCJX_30 = PlayerPrefs.GetInt("saveBuyGiftCJX_30" ,0) == 0 ? false : true;
		saveBuyGiftYSQ_20 = PlayerPrefs.GetInt("saveBuyGiftYSQ_20" ,0) == 0 ? false : true;
		saveBuyGift_001   = PlayerPrefs.GetInt("saveBuyGift_001"   ,0) == 0 ? false : true;

		PanelGiftSpecialGold.saveGiftSpecialGold = PlayerPrefs.GetInt("saveGiftSpecialGold", 0) == 0 ? false : true;

		PanelSevenLogin.getSevelLoginData();
		PanelOnlineReward.getOnlineRewardData();
		// These reads pass no default, so missing keys become 0.
		saveDayPayRmbNum = PlayerPrefs.GetInt("DayPayRmbNum");
		saveAllPayRmbNum = PlayerPrefs.GetInt("AllPayRmbNum");
		saveLastPayDayOfYear = PlayerPrefs.GetInt("saveLastPayDayOfYear");

		beGiftYSQPayment = PlayerPrefs.GetInt("beGiftYSQPayment" ,0) == 1 ? true :false;
		saveGiftYSQPassChapter = PlayerPrefs.GetInt("saveGiftYSQPassChapter");
		saveGetGiftYSQFree = PlayerPrefs.GetInt("saveGetGiftYSQFree");

		TeachMgr.GetTeachItemTimes();

		beLogin360 = PlayerPrefs.GetInt("beLogin360") == 1 ? true:false;
		beLoginAniZhi = PlayerPrefs.GetInt("beLoginAniZhi") == 1 ? true:false;

		StoryDialogMgr.GetDialogFlag();

		PanelBuyMonth.SetReadData();
	}


	//更新游戏数据 最后参数：购买消费之类的逻辑
	public void upateGameSaveData(Constant.T_IitemType type , int num)
	{
		// Converts the type through Constant.self.GetItem_ItemEnum and delegates, so both
		// overloads share one switch, one save and one panel refresh.
		upateGameSaveData(  Constant.self.GetItem_ItemEnum(type),num);
	}




	//更新游戏数据 最后参数：购买消费之类的逻辑
	public void upateGameSaveData(LogmentItemEnum type , int num)
	{
		// Lottery tickets and Item_Prop_Flower go to ItemManager. Diamonds and coins change the
		// saved totals and are floored at 0: with 50 coins and num -80 the sum is -30, which
		// becomes 0. The four debris types add to fixed slots 2 and 3. Any other type changes
		// nothing here but still saves and refreshes.
		switch (type) 
		{
			case LogmentItemEnum.Item_Prop_Flower:
			case LogmentItemEnum.抽奖券_普通:
			case LogmentItemEnum.抽奖券_特殊:
			case LogmentItemEnum.抽奖券_大抽奖:
			
				ItemManager.GetInstance.AddItem(type,num);
			break;

			case LogmentItemEnum.Item_Diamond:
	
				saveDiamond += num;
	
				if(saveDiamond <= 0)
				{
					saveDiamond = 0;
				}
			break;

			case LogmentItemEnum.Item_Coins:
	
				saveCoin += num;
	
				if(saveCoin <= 0)
				{
					saveCoin = 0;
				}
			break;

			case LogmentItemEnum.Item_SP_RoleP_3 :
				planeDebris[2] += num;
			break;

			case LogmentItemEnum.Item_SP_RoleT_3:
				tankDebris[2]  += num; 
			break;

			case LogmentItemEnum.Item_SP_RoleP_4 :
				planeDebris[3] += num;
			break;

			case LogmentItemEnum.Item_SP_RoleT_4:
				tankDebris[3]  += num; 
			break;
		}
		// Every call saves, then any open tank or plane selection panel redraws its buttons so the
		// shown amounts match the new totals.
		SetSaveData();

		if(PanelSelectPlane.bePanelActive())
		{
			PanelSelectPlane.self.planeBtnContrl.showBtn(false);
		}
		if(PanelSelectTank.bePanelActive())
		{
			PanelSelectTank.self.tanksBtnContrl.showBtn(false);
		}
	}



	//判断能不能够消费
	public bool costMenoyEnough(LogmentItemEnum type,int costnums)
	{
		// Converts the type back to T_IitemType through Constant.self so both overloads share one
		// check.
		return costMenoyEnough(  Constant.self.GetItem_T_ItemType(type), costnums);
	}

	//判断能不能够消费
	public bool costMenoyEnough(Constant.T_IitemType type,int costnums)
	{
		// Returns false only when the balance is below costnums: with 100 coins a cost of 100
		// passes and 101 fails. RMB always returns false, so callers must send RMB costs to
		// payment first. Any type not listed falls through to true.
		switch(type)
		{
			case Constant.T_IitemType.Coins:
			
				if(self.saveCoin < costnums)
				{
					return false;
				}
				
			break;
			
			
			case Constant.T_IitemType.Diamonds:
				
				if(self.saveDiamond < costnums)
				{
					return false;
				}
							
			break;
			case Constant.T_IitemType.RMB:
				return false;

			case Constant.T_IitemType.抽奖券_普通:

			case Constant.T_IitemType.抽奖券_特殊:

			case Constant.T_IitemType.抽奖券_大抽奖:

				// Ticket counts come from ItemManager, with the ticket's LogmentItemEnum value as
				// the item id.
				if(ItemManager.GetInstance.GetItem((int)Constant.self.GetItem_ItemEnum(type)).Count < costnums)
				{
					return false;
				}
				break;
		}
		return true;
	}

	//解锁原体里程碑
	public void unLockGameRoleBuy(RoleType roleType,int roleI,Action successAction,Action failAction)
	{
		//先判断消费金额是消耗什么货币
		RoleCost tempRoleCost = (roleType == RoleType.T_Tank) ? RoleCostData.self.buyTankCost[roleI]  : RoleCostData.self.buyPlaneCost[roleI];

		// The cost comes from buyTankCost or buyPlaneCost at roleI, so roleI must be valid for the
		// chosen table.
		Constant.T_IitemType costType = tempRoleCost.buyRoleCost.costType;
		int costnums = tempRoleCost.buyRoleCost.costNum;

		if(costType == Constant.T_IitemType.RMB)
		{
			int sdkID = tempRoleCost.buyRoleCost.SdkId;

			// When either flag is set and PanelTryUseRole is not already open, the panel opens and
			// the method returns. Only successAction is passed on; UpRoleLv and the charge log do
			// not run on this path.
			if((AldeniaManager.self.beGetBWC || InitSet.self.beTestGiftInShop) && !PanelTryUseRole.bePanelActive())
			{
				PanelTryUseRole.OpenPanel(roleType,roleI,true,false,() =>
				                          {
											if(successAction != null)
												successAction();
											} , false);
				return;
			}

			// The callback levels the role by 1, then runs successAction, then logs a charge with
			// quantity 1.
			Payment.self.SetBuy(sdkID, () =>
			                    {
									UpRoleLv(roleType,roleI,1);
									if(successAction != null)
										successAction();
				
									ChargeLog tempChargeLog = new ChargeLog(sdkID,1);
									Logment.self.setCharge(tempChargeLog);
								} );
		}
		//判断有没有足够金额解锁
		else if(costMenoyEnough(costType,costnums))
		{ 
			// Deducting first saves the new balance, UpRoleLv then saves again with the new level,
			// and successAction runs last, after the consume log.
			upateGameSaveData(costType, -costnums);
			UpRoleLv(roleType , roleI , 1);
			
			LogmentItemEnum ItemType = LogmentMgr.self.GetRoleEnumType(roleType,roleI,LogmentMgr.RoleLogmentType.Buy);

			ConsumeLog tempConsumeLog = new ConsumeLog(ItemType,(costType == Constant.T_IitemType.Coins) ? CostTypeEnum.Cost_Coins : CostTypeEnum.Cost_Diamond,
				costnums, ItemTypeEnum.Item_Buy, 1);

			Logment.self.setConsumeLog(tempConsumeLog);

			if(successAction != null)
				successAction();
		}
		else
		{   //储蓄的货币不足以解锁   
			
			// On a shortfall, sdkId is 13 for diamonds; for coins it is 18 or 11 depending on
			// ShowBigGold; any other type keeps 1.
			int sdkId = 1;
			if(costType == Constant.T_IitemType.Diamonds)
			{
				sdkId = 13;
			}
			else if(costType == Constant.T_IitemType.Coins)
			{
				sdkId = AldeniaManager.self.ShowBigGold ? 18 : 11;
			}

			LogmentItemEnum ItemType2 = LogmentMgr.self.GetRoleEnumType(roleType,roleI,LogmentMgr.RoleLogmentType.Buy);


			// Confirming the tip panel buys sdkId, then deducts costnums and unlocks as in the
			// affordable branch. The deduction goes through upateGameSaveData, so the balance is
			// floored at 0. Cancelling does nothing.
			PanelRMBTips.OpenPanel(sdkId,ItemType2,() =>
			                       {
											PaymentData.self.BuyPaymentItem(sdkId,1);

											upateGameSaveData(costType, -costnums);
											
											UpRoleLv(roleType , roleI , 1);

											LogmentItemEnum ItemType = LogmentMgr.self.GetRoleEnumType(roleType,roleI,LogmentMgr.RoleLogmentType.Buy);
									
			
											ConsumeLog tempConsumeLog = new ConsumeLog(ItemType,(costType == Constant.T_IitemType.Coins) ? CostTypeEnum.Cost_Coins : CostTypeEnum.Cost_Diamond,
											                                        costnums, ItemTypeEnum.Item_Buy, 1);
										
											Logment.self.setConsumeLog(tempConsumeLog);

											if(successAction != null)
												successAction();
									} , 
			                        () => {} );
		}
	}

	//升级里程碑
	public void upLVGameRoleBuy(RoleType roleType,int roleI,bool beFree,Action successAction,Action failAction)
	{
		//取当前原体的等级值进行里程碑升级
		int curRoleLevel = (int)(roleType == RoleType.T_Tank ? _savePlayers[roleI].level : _saveFollowC[roleI].level);
		
		// The level before the upgrade indexes upLVCost, so a role at level 2 pays upLVCost[2],
		// and the table needs an entry for every level a role can upgrade from.
		Constant.T_IitemType costType = RoleCostData.self.upLVCost[curRoleLevel].costType;
		int costnums = RoleCostData.self.upLVCost[curRoleLevel].costNum;

		if(costType == Constant.T_IitemType.RMB)
		{
			int sdkID = RoleCostData.self.upLVCost[curRoleLevel].SdkId;
			Payment.self.SetBuy(sdkID, () =>
			                    {
									UpRoleLv(roleType,roleI,1);
									if(successAction != null)
									{
										successAction();
									}

									// The role's level is read after UpRoleLv, so the charge log
									// records the new level.
									ChargeLog tempChargeLog = new ChargeLog(sdkID,(roleType == RoleType.T_Tank ? _savePlayers[roleI].level : _saveFollowC[roleI].level));
									Logment.self.setCharge(tempChargeLog);
								} );
		}
		else if(costMenoyEnough(costType,costnums) || beFree)
		{
			//满足条件的话，进行升级
			
			if(!beFree)
			{
				// With beFree the balance is not touched, yet the consume log below still records
				// costnums.
				upateGameSaveData(costType, -costnums);
			}
			
			UpRoleLv(roleType , roleI , 1);
			
			if(successAction != null)
			{
				// Here successAction runs before the consume log, the reverse of
				// unLockGameRoleBuy.
				successAction();
			}
			
			LogmentItemEnum ItemType = LogmentMgr.self.GetRoleEnumType(roleType,roleI,LogmentMgr.RoleLogmentType.UpLv);
			
			ConsumeLog tempConsumeLog = new ConsumeLog(ItemType,(costType == Constant.T_IitemType.Coins) ? CostTypeEnum.Cost_Coins : CostTypeEnum.Cost_Diamond,
			                                           costnums, ItemTypeEnum.Item_UpRole, (roleType == RoleType.T_Tank ? _savePlayers[roleI].level : _saveFollowC[roleI].level));

			Logment.self.setConsumeLog(tempConsumeLog);
		}
		else
		{   //储蓄的货币不足以升级   计费点
			// In this shortfall branch the tip panel only buys sdkId; no deduction or level-up
			// follows, unlike in unLockGameRoleBuy.
			int sdkId = 1;
			if(costType == Constant.T_IitemType.Diamonds)
			{
				sdkId = 13;
			}
			else if(costType == Constant.T_IitemType.Coins)
			{
				sdkId = AldeniaManager.self.ShowBigGold ? 18 : 11;
			}

			LogmentItemEnum chargeType2 = LogmentMgr.self.GetRoleEnumType(roleType,roleI,LogmentMgr.RoleLogmentType.UpLv);
			
			PanelRMBTips.OpenPanel(sdkId,chargeType2,() =>
			                       {
									    PaymentData.self.BuyPaymentItem(sdkId,1);
									} , 
			                       () => {} );
		}
	}

	//升到满级里程碑
	public void maxLVGameRoleBuy(RoleType roleType,int roleI,Action successAction,Action failAction)
	{
		// One maxLevelCost entry is shared by every role and both role types.
		Constant.T_IitemType costType = RoleCostData.self.maxLevelCost.costType;
		int costnums      = RoleCostData.self.maxLevelCost.costNum;
		
		if(costType == Constant.T_IitemType.RMB)
		{
			int sdkId = RoleCostData.self.maxLevelCost.SdkId;

			// Only beGetBWC is checked here. PanelGiftNoNormal opens if it is not already open,
			// its callback does the max-level upgrade and the charge log, and the method returns.
			if(AldeniaManager.self.beGetBWC && !PanelGiftNoNormal.bePanelActive())
			{
				PanelGiftNoNormal.OpenPanel(10,roleType,roleI,() =>
				{
						// Passing MaxLevel as the increment relies on the clamp in UpRoleLv: level
						// 3 with MaxLevel 10 becomes 13, then 10.
						self.UpRoleLv(roleType , roleI , RoleCostData.self.MaxLevel);
						if(successAction != null)
						{
							successAction();
						}
					
						LogmentItemEnum chargeType4 = LogmentMgr.self.GetRoleEnumType(roleType,roleI,LogmentMgr.RoleLogmentType.MaxLv);

						ChargeLog tempChargeLog = new ChargeLog(sdkId, 1,chargeType4);
						
						Logment.self.setCharge(tempChargeLog);
				});
				return;
			}

			Payment.self.SetBuy(sdkId, () =>
			                    {
									UpRoleLv(roleType,roleI,RoleCostData.self.MaxLevel);
									if(successAction != null)
									{
										successAction();
									}

									LogmentItemEnum chargeType2 = LogmentMgr.self.GetRoleEnumType(roleType,roleI,LogmentMgr.RoleLogmentType.MaxLv);
									ChargeLog tempChargeLog = new ChargeLog(sdkId, 1,chargeType2);
									
									Logment.self.setCharge(tempChargeLog);
			                     
								});
		}
		else if(costMenoyEnough(costType,costnums))
		{
			//满足条件的话，进行升级
	
			upateGameSaveData(costType, -costnums);

			UpRoleLv(roleType , roleI , RoleCostData.self.MaxLevel);

			if(successAction != null)
			{
				successAction();
			}

			LogmentItemEnum ItemType = LogmentMgr.self.GetRoleEnumType(roleType,roleI,LogmentMgr.RoleLogmentType.MaxLv);
	
			ConsumeLog tempConsumeLog = new ConsumeLog(ItemType,(costType == Constant.T_IitemType.Coins) ? CostTypeEnum.Cost_Coins : CostTypeEnum.Cost_Diamond,
				costnums, ItemTypeEnum.Item_UpRole, RoleCostData.self.MaxLevel);

			Logment.self.setConsumeLog(tempConsumeLog);
		}
		else
		{   //储蓄的货币不足以升级   计费点

			int sdkId = 1;
			if(costType == Constant.T_IitemType.Diamonds)
			{
				sdkId = 13;
			}
			else if(costType == Constant.T_IitemType.Coins)
			{
				sdkId = AldeniaManager.self.ShowBigGold ? 18 : 11;
			}

			LogmentItemEnum chargeType3 = LogmentMgr.self.GetRoleEnumType(roleType,roleI,LogmentMgr.RoleLogmentType.UpLv);

			PanelRMBTips.OpenPanel(sdkId,chargeType3,() =>
			                       {
									    PaymentData.self.BuyPaymentItem(sdkId,1);
									} , 
			                       () => {} );
		}
	}



   //进行升级
	public void UpRoleLv(RoleType roleType, int roleI, int lv)
	{
		// The role type picks both the save array and the property table, so roleI must be in
		// range for both.
		SavePlayer tempSavePlayer  = (roleType == RoleType.T_Tank ? _savePlayers[roleI]   : _saveFollowC[roleI]);
		PlayerProperty tempProperty= (roleType == RoleType.T_Tank ? PlayerPropertys[roleI]: FollowCPropertys[roleI]);

		tempSavePlayer.level += lv;
		
		if(tempSavePlayer.level > RoleCostData.self.MaxLevel)
		{
			tempSavePlayer.level = RoleCostData.self.MaxLevel;
		}
		
		// The old MaxHp is kept so current HP can rise by the same amount MaxHp rises.
		int oldMaxHp = tempSavePlayer.MaxHp;

		tempSavePlayer.MaxHp = tempProperty.BaseHp + tempProperty.HpAddWithLevel * tempSavePlayer.level;

		// Reaching level 1 (an unlock from 0 with lv 1) fills HP to MaxHp. Any other level adds
		// the MaxHp gain to the existing HP and plays the level-up animation: Hp 90 with MaxHp
		// going from 120 to 140 becomes 110.
		if(tempSavePlayer.level == 1)
		{
			tempSavePlayer.Hp    = tempSavePlayer.MaxHp;
		}
		else
		{
			tempSavePlayer.Hp    = tempSavePlayer.Hp + (tempSavePlayer.MaxHp - oldMaxHp);//首次升级的时候不增加 剩余血量

			UiMgr.self.panelShowTips.ShowRoleUpLvAni();
		}


		// Each open panel that shows role levels or costs is refreshed; panels that are not open
		// are skipped.
		if(PanelSelectTank.bePanelActive())
		{
			PanelSelectTank.self.tanksBtnContrl.showBtn(false);
		}
		if(PanelTankUpdate.bePanelActive())
		{
			PanelTankUpdate.self.tanksBtnCntrl.showBtn(true);
		}
		
		if(PanelSelectPlane.bePanelActive())
		{
			PanelSelectPlane.self.planeBtnContrl.showBtn(false);
		}
		if(PanelPlaneUpdate.bePanelActive())
		{
			PanelPlaneUpdate.self.planeBtnContrl.showBtn(true);
		}

		if(PanelUpdate.bePanelActive())
		{
			PanelUpdate.self.showDetials();
		}
		if(PanelGameSuccess.bePanelActive())
		{
			PanelGameSuccess.self.settleBtnContrl.updateBtn();
		}
		if(PanelGameFail.bePanelActive())
		{
			PanelGameFail.self.settleBtnContrl.updateBtn();
		}
		if(PanelBattleSettle.bePanelActive())
		{
			PanelBattleSettle.self.settleBtnContrl.updateBtn();
		}
		if(PanelGameShop.bePanelActive())
		{
			PanelGameShop.self.ShowGiftScrollView();
		}
		SetSaveData();
	}






	//更新当前游戏对战玩家本身的血量  
	public void UpdateGamePlayRoleHp()
	{

		// While combined, the curHp of both halves from the combination manager goes to the
		// current tank and plane slots.
		if(PlayerCombinationMgr.Instance.BeCombinationIng())
		{
			_savePlayers[curPlayerI].Hp      = PlayerCombinationMgr.Instance.combPlayer.curHp;//当前对战玩家的血量
			_saveFollowC[curFollowCI].Hp     = PlayerCombinationMgr.Instance.combFollowC.curHp;//当前对战玩家的血量
		}
		else
		{
			//合体状态不能够保存到数据  CF免疫7级保护收到伤害结果为负值
			if(_savePlayers[curPlayerI].Hp != 0 &&
			   _savePlayers[curPlayerI].level > 0 &&
			   curPlayerI == Player.self.id)
			{	
				// Only written when the saved HP is nonzero, the slot is owned and the live
				// Player.self id equals curPlayerI, so a role saved at 0 HP stays at 0.
				_savePlayers[curPlayerI].Hp     = Player.self.curHp;//当前对战玩家的血量
			}

			// The plane follows the same three conditions against FollowC.self.
			if(_saveFollowC[curFollowCI].Hp != 0 &&
			   _saveFollowC[curFollowCI].level > 0 &&
			   curFollowCI == FollowC.self.id)
			{
				_saveFollowC[curFollowCI].Hp    = FollowC.self.curHp;//当前对战玩家的血量
			}
		}

		//保存下不能为负值
		if(_savePlayers[curPlayerI].Hp < 0)
		{
			_savePlayers[curPlayerI].Hp = 0;
		}
		if(_saveFollowC[curFollowCI].Hp < 0)
		{
			_saveFollowC[curFollowCI].Hp = 0;
		}

		// The clamped HP values are saved immediately along with everything else.
		self.SetSaveData();
	}
	
	/// <summary>
	/// The first call returns true and starts a 0.5-second lockout; calls during the lockout return
	/// false and do not extend it.
	/// </summary>
	public bool beCanClick()
	{
		if(!CanClick) 
		{
			return false;
		}
		else
		{	
			CanClick = false;
			StartCoroutine(delayClick());
		}
		return true;
	}

	IEnumerator delayClick() //防止连续点击
	{
		this.CanClick = false;
		// ClickDelayTime counts real time, so the lockout still ends while Time.timeScale is 0.
		yield return StartCoroutine(self.ClickDelayTime(0.5f));
		this.CanClick = true;
	}
	
	IEnumerator ClickDelayTime(float delaytime)
	{
		float starttime = Time.realtimeSinceStartup;

		while(Time.realtimeSinceStartup < starttime + delaytime)
		{
			yield return null;
		}
	}

	public IEnumerator GameDelayTime(float delaytime)
	{	
		// WaitForSeconds runs on scaled time and would not finish while timeScale is 0, so in that
		// case real time is polled each frame instead.
		if(Time.timeScale == 0)
		{
			float starttime = Time.realtimeSinceStartup;
			
			while(Time.realtimeSinceStartup < starttime + delaytime)
			{
				yield return null;
			}
		}
		else
		{
			yield return new WaitForSeconds(delaytime);
		}
	}

	public  void setenemyskilled(bool isskilled){
		enemyisskilled=isskilled;
	}
	public  bool  getenemyisskilled(){
		return enemyisskilled;
	}


	//切换无敌小飞机
	public void creatnewplane(int id){
		
		// Does nothing when no plane exists.
		if(FollowC.self!=null){
			
			Vector3 pos = FollowC.self.myTF.position;          //记录下当前坐标
			
			// Destroy takes effect later in the frame. The lines after Instantiate use
			// FollowC.self and rely on it already pointing at the new instance.
			Destroy(FollowC.self.gameObject);
			Instantiate(GamePlayers.self.followCs[id], pos,Quaternion.identity);     //产生新体
			Tool.SetLocalPositionZ(FollowC.self.jishenTF , 0);                    //这步要不做 影子会闪  不知道为什么

			FollowC.self.istryfly=true;
			FollowC.self.iswudi=true;
			// The new plane gets full HP for that slot's saved level; at level 0 this is just
			// BaseHp.
			FollowC.self.maxHp = FollowCPropertys[id].BaseHp + FollowCPropertys[id].HpAddWithLevel * _saveFollowC[id].level;
			FollowC.self.curHp = FollowC.self.maxHp;
			// The previous index is recorded before curFollowCI is overwritten below.
			tryLastFollowCI = curFollowCI;

			FollowC.self.myTF.position = pos;    //替换坐标
			curFollowCI = id;                    //缓存新id

			if(GamePanel.self)//游戏关卡里
				GamePanel.self.GetSkillCD();//立刻切换技能图标

			if(beFlyModel) FollowC.self.SetState(FollowC.StateEnum.FlyShoot_Ready);

		}
	}
	
	
	//发送当前玩家的道具 看看哪些道具需要购买后直接激活
	public  string GetPlayerHasItems(bool belevel)
	{
		// Builds comma-separated "code_count" entries, with "_level" appended when belevel is
		// true; currencies, VIP, items and energy always use level 1. For example, 500 diamonds
		// with belevel gives "<code>_500_1,". The final energy entry has no trailing comma.
		string tempItems = string.Empty;
		
		tempItems += LogmentItemEnum.Item_Diamond.GetHashCode() + "_" + self.saveDiamond + (!belevel ? string.Empty  : "_1") +",";//钻石
		
		tempItems += LogmentItemEnum.Item_Coins.GetHashCode() + "_" + self.saveCoin + (!belevel ? string.Empty  : "_1") +",";//金币
		
		//保存到原体属性里的Id从0开始的 Itemcode从1开始
		for (int i=0;i<_savePlayers.Length;i++)
		{
			// Only owned roles are listed, so their count field is always 1.
			if(_savePlayers[i].level > 0)
			{
				int itemCode = (int)LogmentMgr.self.GetRoleEnumType(RoleType.T_Tank, i, LogmentMgr.RoleLogmentType.Buy);

				tempItems += itemCode + "_" + (_savePlayers[i].level > 0 ? 1 : 0) + (!belevel ? string.Empty  : ("_" + _savePlayers[i].level)) + ",";
			}
		}
		for (int i=0;i<_saveFollowC.Length;i++)
		{
			if(_saveFollowC[i].level > 0)
			{
				int itemCode = (int)LogmentMgr.self.GetRoleEnumType(RoleType.T_Plane, i, LogmentMgr.RoleLogmentType.Buy);
				
				tempItems += itemCode + "_" + (_saveFollowC[i].level > 0 ? 1 : 0) + (!belevel ? string.Empty  : ("_" + _saveFollowC[i].level)) + ",";
			}
		}
		
		if(saveVip1)
			tempItems += LogmentItemEnum.Item_Vip1.GetHashCode()       + "_1"+ (!belevel ? string.Empty  : "_1") +",";//vip1
		
		if(saveVip2)
			tempItems += LogmentItemEnum.Item_Vip2.GetHashCode()       + "_1"+ (!belevel ? string.Empty  : "_1") +",";//vip2
		
		if(saveVip3)
			tempItems += LogmentItemEnum.Item_Vip3.GetHashCode()       + "_1"+ (!belevel ? string.Empty  : "_1") +",";//vip3

		tempItems += LogmentItemEnum.Item_Card_Repair_RoleT.GetHashCode()      + "_" + ItemManager.GetInstance.GetItem((int)LogmentItemEnum.Item_Card_Repair_RoleT).Count 	   + (!belevel ? string.Empty  : "_1") +",";
		tempItems += LogmentItemEnum.Item_Card_Repair_RoleP.GetHashCode()      + "_" + ItemManager.GetInstance.GetItem((int)LogmentItemEnum.Item_Card_Repair_RoleP).Count    + (!belevel ? string.Empty  : "_1") +",";
		tempItems += LogmentItemEnum.Item_Card_Cion.GetHashCode()              + "_" + ItemManager.GetInstance.GetItem((int)LogmentItemEnum.Item_Card_Cion).Count        + (!belevel ? string.Empty  : "_1") +",";
		tempItems += LogmentItemEnum.Item_Card_Shield.GetHashCode()            + "_" + ItemManager.GetInstance.GetItem((int)LogmentItemEnum.Item_Card_Shield).Count      + (!belevel ? string.Empty  : "_1") +",";
		tempItems += LogmentItemEnum.Item_Card_Time.GetHashCode()              + "_" + ItemManager.GetInstance.GetItem((int)LogmentItemEnum.Item_Card_Time).Count        + (!belevel ? string.Empty  : "_1") +",";
		tempItems += LogmentItemEnum.Item_Prop_Flower.GetHashCode()            + "_" + ItemManager.GetInstance.GetItem((int)LogmentItemEnum.Item_Prop_Flower).Count      + (!belevel ? string.Empty  : "_1") +",";
		
		tempItems += LogmentItemEnum.Item_RuleEnargy.GetHashCode()             + "_" + EnargyMgr.self.curEnargy  + (!belevel ? string.Empty  : "_1");
		
		return tempItems;
	}


	public string ShowKeyAchieve(string[] data)
	{
		// data needs at least three integer strings; int.Parse throws on missing or non-numeric
		// input.
		int itemCode = int.Parse(data[0]);
		int type     = int.Parse(data[1]);
		int num      = int.Parse(data[2]);


		// itemCode 3 unlocks chapters. Type 1 raises savePassChapterI to num - 2 only if it is
		// lower, so num 5 gives 3 and never lowers progress. Type -1 sets it to ChapterMaxNum - 2,
		// which is 23 with 25 chapters.
		if(itemCode == 3)
		{
			if(type == 1)
			{
				//解锁到第几关卡
				if(self.savePassChapterI < num - 2)
				{
					self.savePassChapterI = num - 2;
				}
			}
			else if(type == -1)
			{
				self.savePassChapterI = self.ChapterMaxNum - 2;
			}

			SetSaveData();

			return type == -1 ? "解锁全关卡" : "解锁到第" + num + "关";
		}
		else
		{
			// Otherwise type is read as a LogmentItemEnum. The returned text names the grant, or
			// stays empty for owned roles, VIP already held, debris and consumable items.
			string tempStr = string.Empty;
			
			switch ((LogmentItemEnum)type)
			{
				case LogmentItemEnum.Item_Diamond:
				
				// Added directly, without the floor at 0 that upateGameSaveData applies.
				self.saveDiamond += int.Parse(data[2]);
					tempStr = "钻石X" + data[2];
					
				break;
				case LogmentItemEnum.Item_Coins:
					
				self.saveCoin    += int.Parse(data[2]);
					tempStr = "金币X" + data[2];
					
				break;

				case LogmentItemEnum.Item_RuleEnargy:
					EnargyMgr.self.AddEnargy(int.Parse(data[2]));
					tempStr = "体力X" + data[2];
					break;
					
					//vip1
					case LogmentItemEnum.Item_Vip1:
				{
					// VIP is granted only when not already held, so repeats return an empty
					// string.
					if(!saveVip1)
					{
						PanelVip.BuyVip(0);
						tempStr = "黄金VIP";
					}
					break;
				}
				case LogmentItemEnum.Item_Vip2:
				{
					if(!saveVip2)
					{
						PanelVip.BuyVip(1);
						tempStr = "钻石VIP";
					}
					break;
				}
				case LogmentItemEnum.Item_Vip3:
				{
					if(!saveVip3)
					{
						PanelVip.BuyVip(2);
						tempStr = "至尊VIP";
					}
					break;
				}
					//超级熊大3件套礼包
				case LogmentItemEnum.Item_Gift_XDCJ:
				{
					PanelGiftRole1CJ.BuyBack();
						tempStr = "超级熊大合体礼包";
					break; 
				}
				
					//无敌熊二3件套礼包
				case LogmentItemEnum.Item_Gift_XEWD:
				{
					PanelGiftRole2WD.BuyBack();
						tempStr = "无敌熊二变身礼包";
					break; 
				}
					//强哥的生日礼包
				case LogmentItemEnum.Item_Gift_QGLW:
				{
					PanelGiftQGLW.BuyBack();
						tempStr = "强哥的生日礼物";
					break; 
				}
					//黄金荣耀降临礼包
				case LogmentItemEnum.Item_Gift_SpecialGold:
				{
					PanelGiftSpecialGold.BuyBack();
						tempStr = "黄金荣耀降临礼包";
					break; 
				}
					//每日熊二
				case LogmentItemEnum.Item_Gift_Role2ZY:
					{
						PanelGiftRole2ZY_001.BuyBack();
						tempStr = "熊二的支援礼包";
						break; 
					}
					
					//擎天战甲
				case LogmentItemEnum.Item_SP_RoleT_0:
				{
					// Role grants unlock only an unowned slot; UpRoleLv with 1 from level 0 gives
					// level 1 and full HP.
					if(self._savePlayers[0].level <= 0)
					{
							self.UpRoleLv(RoleType.T_Tank ,0 , 1);

							tempStr = Constant.self.tankNamesStr[0];
					}
					break; 
				}

				//光棒
				case LogmentItemEnum.Item_SP_RoleT_1:
				{
					if(self._savePlayers[1].level <= 0)
						{
							self.UpRoleLv(RoleType.T_Tank ,1 , 1);

							tempStr = Constant.self.tankNamesStr[1];
						}
					break; 
				}
				//晓光
				case LogmentItemEnum.Item_SP_RoleT_2:
				{
					if(self._savePlayers[2].level <= 0)
						{
							self.UpRoleLv(RoleType.T_Tank ,2 , 1);

							tempStr = Constant.self.tankNamesStr[2];
						}
					break; 
				}
					//甲虫战车
				case LogmentItemEnum.Item_SP_RoleT_3:
				{
						if(self._savePlayers[3].level <= 0)
						{
							self.UpRoleLv(RoleType.T_Tank ,3 , 1);
							
							tempStr = Constant.self.tankNamesStr[3];
						}
					break; 
				}

				//暮光武神
				case LogmentItemEnum.Item_SP_RoleT_4:
				{
						if(self._savePlayers[4].level <= 0)
						{
							self.UpRoleLv(RoleType.T_Tank ,4 , 1);
							
							tempStr = Constant.self.tankNamesStr[4];
						}
					break; 
				}

					//毁灭战车
				case LogmentItemEnum.Item_SP_RoleT_5:
				{
					if(self._savePlayers[5].level < 1)
					{
						self.UpRoleLv(RoleType.T_Tank ,5 , 1);
						
						tempStr = Constant.self.tankNamesStr[5];
					}
					break; 
				}


				//耐奈
				case LogmentItemEnum.Item_SP_RoleP_0:
				{
					if(self._saveFollowC[0].level < 1)
						{
							self.UpRoleLv(RoleType.T_Plane ,0 , 1);

							tempStr = Constant.self.planeNamesStr[0];
						}
					break; 
				}
				
				//14号
				case LogmentItemEnum.Item_SP_RoleP_1:
				{
					if(self._saveFollowC[1].level < 1)
						{
							self.UpRoleLv(RoleType.T_Plane ,1 , 1);

							tempStr = Constant.self.planeNamesStr[1];
						}
					break; 
				}

				//j8
				case LogmentItemEnum.Item_SP_RoleP_2:
				{
					if(self._saveFollowC[2].level < 1)
						{
							self.UpRoleLv(RoleType.T_Plane ,2 , 1);
							
							tempStr = Constant.self.planeNamesStr[2];
						}
					break; 
				}

				//黑客战鹰
				case LogmentItemEnum.Item_SP_RoleP_3:
				{
						if(self._saveFollowC[3].level < 1)
						{
							self.UpRoleLv(RoleType.T_Plane ,3 , 1);
							
							tempStr = Constant.self.planeNamesStr[3];
						}
					break; 
				}

				//国防战机
				case LogmentItemEnum.Item_SP_RoleP_4:
				{
						if(self._saveFollowC[4].level < 1)
						{
							self.UpRoleLv(RoleType.T_Plane ,4 , 1);
							
							tempStr = Constant.self.planeNamesStr[4];
						}
					break; 
				}

				//熊大的VIP碎片
				case LogmentItemEnum.Item_SP_RoleT_3_Debris   :
				{
					// Debris goes through upateGameSaveData, which saves by itself before the
					// SetSaveData below.
					self.upateGameSaveData(Constant.T_IitemType.Debris_Role1_3_TTC,int.Parse(data[2]));
					break; 
				}

				//熊大的VIP碎片
				case LogmentItemEnum.Item_SP_RoleT_4_Debris   :
				{
					self.upateGameSaveData(Constant.T_IitemType.Debris_Role1_4_ZDC,int.Parse(data[2]));
					break; 
				}

				//熊二的VIP碎片
				case LogmentItemEnum.Item_SP_RoleP_3_Debris   :
				{
					self.upateGameSaveData(Constant.T_IitemType.Debris_Role2_3_ZCJ,int.Parse(data[2]));
					break; 
				}


				//熊二的VIP碎片
				case LogmentItemEnum.Item_SP_RoleP_4_Debris   :
				{
					self.upateGameSaveData(Constant.T_IitemType.Debris_Role2_4_WLJ,int.Parse(data[2]));
					break; 
				}
				//消耗类道具，减法
				case LogmentItemEnum.Item_Card_Repair_RoleT	  :
				case LogmentItemEnum.Item_Card_Repair_RoleP   :
				case LogmentItemEnum.Item_Card_Cion           :	  
				case LogmentItemEnum.Item_Card_Shield         :
				case LogmentItemEnum.Item_Card_Time           :
				case LogmentItemEnum.Item_Prop_Flower         :
				case LogmentItemEnum.抽奖券_普通			  :
				case LogmentItemEnum.抽奖券_特殊			  :
				case LogmentItemEnum.抽奖券_大抽奖			  :
				// Passes the count from data[2] to ItemManager.AddItem unchanged, including a
				// negative value.
				ItemManager.GetInstance.AddItem(type,int.Parse(data[2]));;
				break;
				
				
				//添加到指定隐形属性
					//暗黑女武神
				case LogmentItemEnum.Item_SP_RoleT_7:
				{
						// The enum number and the slot differ here: Item_SP_RoleT_7 unlocks tank
						// slot 6, and Item_SP_RoleP_6 below unlocks plane slot 5.
						if(self._savePlayers[6].level < 1)
						{
							self.UpRoleLv(RoleType.T_Tank ,6 , 1);
							tempStr = Constant.self.tankNamesStr[6];
						}
					break; 
				}

					//奸笑战甲
				case LogmentItemEnum.Item_SP_RoleP_6:
				{
						if(self._saveFollowC[5].level < 1)
						{
							self.UpRoleLv(RoleType.T_Plane ,5 , 1);
							tempStr = Constant.self.planeNamesStr[5];
						}
					break; 
				}
			}
			self.SetSaveData();
			return tempStr;
		}
	}

	//获取配置到满级原体或第一次升级原体
	public Role getSettlePushRole(int index)
	{
		Role role = new Role();

		// Every third index is a plane: indices 2, 5 and 8 give planes, the rest give tanks.
		// Without bePopRole the current role is returned. Otherwise it picks the highest-index
		// unowned slot, then the highest-index slot below MaxLevel, then the current role.
		if((index  + 1)% 3 == 0)
		{
			role.roleType = RoleType.T_Plane;

			if(!AldeniaManager.self.bePopRole)
			{
				role.roleI = curFollowCI;
				return role;
			}

			for(int i = self._saveFollowC.Length - 1 ; i >= 0  ; i -- )
			{
				if(self._saveFollowC[i].level <= 0)
				{
					role.roleI = i;
					return role;
				}
			}

			for(int i = self._saveFollowC.Length - 1 ; i >= 0 ; i -- )
			{
				if(self._saveFollowC[i].level < RoleCostData.self.MaxLevel)
				{
					role.roleI = i;
					return role;
				}
			}

			role.roleType = RoleType.T_Plane;
			role.roleI    = self.curFollowCI;
		}
		else
		{
			role.roleType = RoleType.T_Tank;

			if(!AldeniaManager.self.bePopRole)
			{
				role.roleI = curPlayerI;
				return role;
			}

			for(int i = self._savePlayers.Length - 1 ; i >= 0  ; i -- )
			{
				if(self._savePlayers[i].level <= 0)
				{
					role.roleI = i;
					return role;
				}
			}

			for(int i = self._savePlayers.Length - 1 ; i >= 0 ; i -- )
			{
				if(self._savePlayers[i].level < RoleCostData.self.MaxLevel)
				{
					role.roleI = i;
					return role;
				}
			}

			role.roleI = self.curPlayerI;
		}

		return role;
	}

	public void setAllEnemyDead()
	{
		// Loops over copies, so the loop is unaffected if the live lists change during the damage
		// calls.
		List<Biont> tempBionts = new List<Biont>(curGroundEnemyBionts);

		for(int i = 0 ;  i < tempBionts.Count; i ++)
		{
			if(tempBionts[i].GetComponent<Enemy>() != null)
			{
				// int.MaxValue is passed as the damage amount for each enemy.
				tempBionts[i].GetComponent<Enemy>().SetReceiveAttack(int.MaxValue,Vector3.zero);
			}
		}

		List<Biont> tempSkyBionts = new List<Biont>(curSkyEnemyBionts);
		
		for(int i = 0 ;  i < tempSkyBionts.Count; i ++)
		{
			if(tempSkyBionts[i].GetComponent<Enemy>() != null)
			{
				tempSkyBionts[i].GetComponent<Enemy>().SetReceiveAttack(int.MaxValue,Vector3.zero);
			}
		}
	}

	/// <summary>
	/// Returns the lowest owned slot index, or 0 when no slot is owned.
	/// </summary>
	public int GetRoleILock(RoleType roleType)
	{
		if(roleType == RoleType.T_Tank)
		{
			for(int i = 0 ; i < self._savePlayers.Length ; i ++)
			{
				if(self._savePlayers[i].level > 0)
				{
					return i;
				}
			}
		}
		else
		{
			for(int i = 0 ; i < self._saveFollowC.Length; i ++)
			{
				if(self._saveFollowC[i].level > 0)
				{
					return i;
				}
			}
		}

		return 0;
	}

	/// <summary>
	/// Returns the highest owned slot index, or 0 when no slot is owned.
	/// </summary>
	public int GetBestRole(RoleType roleType)
	{
		if(roleType == RoleType.T_Tank)
		{
			for(int i = _savePlayers.Length - 1 ;  i >=  0 ; i --)
			{
				if(self._savePlayers[i].level > 0)
				{
					return i;
				}
			}
		}
		else
		{
			for(int i = _saveFollowC.Length - 1 ;  i >=  0 ; i --)
			{
				if(self._saveFollowC[i].level > 0)
				{
					return i;
				}
			}
		}
		return 0;
	}

	//存储小怪 在关卡中
	public void setFlagMonster(Enemy enemy){
		// Keyed by ChapterMgr's current wave number. A second enemy for the same wave is not
		// stored; the first stays and a message is printed.
		if(d_FlagMonster.ContainsKey(ChapterMgr.self.CurResucedEnemyWaveNum))
		{
			print("can not store into dic----"+d_FlagMonster[ChapterMgr.self.CurResucedEnemyWaveNum]);
		}else{
			d_FlagMonster.Add(ChapterMgr.self.CurResucedEnemyWaveNum,enemy);
		}
	}
	/// <summary>
	/// Returns null when nothing was stored for that wave.
	/// </summary>
	public Enemy getFlagMonster(int wavenum){
		if(d_FlagMonster.ContainsKey(wavenum))
		{
			return d_FlagMonster[wavenum];
		}
		return null;
	}


	public void ClearFlagMonsterDir(){//清空里面内容
		d_FlagMonster.Clear();
	}

	public int GetChapterLv()
	{
		// Endless mode takes its level from EndLessModeMgr; any other mode uses the selected
		// chapter's chapterLv, so selectChapterI must index chaptersCtrl.
		if(self.curGameMode == GameMode.无尽模式)
		{
            return EndLessModeMgr.Instance.curEnemyLevel;
		}
		return ChapterMgr.self.chaptersCtrl[selectChapterI].chapterLv  ;
	}
}

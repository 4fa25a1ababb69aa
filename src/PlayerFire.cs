/*
 * Fires bullets from the pool on a cooldown, optionally in bursts separated by a pause. Each shot
 * either spawns every BulletType at its own point or picks one type by weighted chance at
 * FirePoint. The spawn position is scattered in a square, and bullets near its top or bottom edge
 * are tilted. Timers reset in OnEnable, so each activation waits delayTm before the first shot.
 */
using UnityEngine;
using BRARIRA;

public class PlayerFire : MonoBehaviour
{

    public enum TiltType
    {
        Normal,
        Special
    }
    [System.Serializable]
    public class BulletType
    {
        public GameObject BulletObj;
        public Transform Point;
        [Range(0, 1)]
        public float creatMutiple;
        public bool isCanTitle;
        /// <summary>
        /// Degrees added to the x Euler angle: positive for spawns above the point, negative below.
        /// </summary>
        public float titleAngle;
        public TiltType titleType = TiltType.Normal;
    }
    public bool isMoreBulletCreat;
    public BulletType[] Bullets;
    public Transform FirePoint;
    private Transform myTF;
    private int WeaponI;
    /// <summary>
    /// Half-width of the square that spawn positions are drawn from.
    /// </summary>
    public float bulletCreatRadius;
    /// <summary>
    /// Band at the top and bottom of that square where tilting bullets tilt; non-tilting bullets
    /// use the square shrunk by this amount.
    /// </summary>
    public float bulletCreatTitleHeigh;

    [System.NonSerialized]
    public int CurBulletNumber;
    public float delayTm;
    public bool IsSecondShootType;
    [BRARIRA.VisibilityWithBool("IsSecondShootType", true)]
    public int SecondShootNum;
    [BRARIRA.VisibilityWithBool("IsSecondShootType", true)]
    public float SecondShootIntervalTm;
    public float CurFireCD = 0.05f;

    public AudioClip AttackAudioClip;

    private float CurSecondIntervalTm;//秒间隔冷却
    private int CurSecondShootNum;//记次

    private float tempFireCd;

    private void Awake()
    {
        myTF = transform;
    }
    private void OnEnable()
    {
        tempFireCd = delayTm;
        CurSecondIntervalTm = 0;
        CurSecondShootNum = 0;
    }
    private void Update()
    {
        //子弹控制
        if (IsSecondShootType)
        {
            // After SecondShootNum shots, starts a pause of SecondShootIntervalTm and resets the
            // count. Example: 3 shots, CurFireCD 0.1 and interval 1 fire three shots 0.1 s apart,
            // then wait 1 s.
            if (CurSecondShootNum >= SecondShootNum)
            {
                CurSecondIntervalTm = SecondShootIntervalTm;
                CurSecondShootNum = 0;
            }
            if (CurSecondIntervalTm > 0)
            {
                CurSecondIntervalTm -= Tool.deltaTime;
            }
        }
     
        //子弹射击
        tempFireCd -= Tool.deltaTime;
        // The cooldown keeps running during a pause, so the first shot after the pause fires at
        // once.
        if (tempFireCd <= 0 && CurSecondIntervalTm <= 0)
        {
            SoundEffectMgr.self.SetPlayEffectAC(AttackAudioClip);
            tempFireCd = CurFireCD;
            if (isMoreBulletCreat)
            {
                for (int i = 0; i < Bullets.Length; i++)
                {
                    creatBullet(i, Bullets[i].Point);
                }
            }
            else
            {
                creatBullet(getBulletType(), FirePoint);
            }
            CurSecondShootNum++;
        }
    }
    /// <summary>
    /// 子弹创建
    /// </summary>
    /// <param name="bulletI"></param>
    /// <param name="oriPos"></param>
    private void creatBullet(int bulletI, Transform oriPos)
    {
        Vector3 creatPos;
        float tempRadius;
        Vector3 TitlePos = Vector3.zero;


        if (!Bullets[bulletI].isCanTitle)
        {
            //无倾角，不能使用角度
            tempRadius = bulletCreatRadius - bulletCreatTitleHeigh;
            creatPos = new Vector3(Random.Range(oriPos.position.x - tempRadius, oriPos.position.x + tempRadius)
                , Random.Range(oriPos.position.y - tempRadius, oriPos.position.y + tempRadius)
                , oriPos.position.z);
        }
        else
        {
            creatPos = new Vector3(Random.Range(oriPos.position.x - bulletCreatRadius, oriPos.position.x + bulletCreatRadius)
                , Random.Range(oriPos.position.y - bulletCreatRadius, oriPos.position.y + bulletCreatRadius)
                , oriPos.position.z);

            if (Mathf.Abs(creatPos.y - oriPos.position.y) >= (bulletCreatRadius - bulletCreatTitleHeigh)) // 如果超过设定高度，设置角度朝中心
            {
                // Example: with radius 1 and height 0.3, a y offset of 0.8 tilts and 0.5 does not.
                if (creatPos.y > oriPos.position.y)
                {
                    TitlePos = new Vector3(Bullets[bulletI].titleAngle, 0, 0);
                }
                else
                {
                    TitlePos = new Vector3(-Bullets[bulletI].titleAngle, 0, 0);
                }
            }
            else
            {
                TitlePos = Vector3.zero;
            }
        }

        //子弹对象生成，朝向以
        GameObject go = Data.self.objectPool.SetSpawn(Bullets[bulletI].BulletObj, creatPos, Quaternion.Euler(oriPos.eulerAngles + TitlePos));

        //设置反重力片的朝向
        if (go.GetComponent<FlyBullet0>())
        {
            // Special bullets get the reverse of their tilt; Normal bullets and untilted shots get
            // zero.
            if (TitlePos.x != 0)
            {
                if (Bullets[bulletI].titleType == TiltType.Normal)
                {
                    go.GetComponent<FlyBullet0>().setAngle(Vector3.zero);
                }
                else
                {
                    go.GetComponent<FlyBullet0>().setAngle(-TitlePos);
                }
            }
            else
            {
                go.GetComponent<FlyBullet0>().setAngle(Vector3.zero);
            }
        }
    }

    /// <summary>
    /// 多子弹时概率
    /// </summary>
    /// <returns></returns>
    private int getBulletType()
    {
        // Roulette pick: subtracts each weight from the roll until one weight covers what is left.
        // Example: weights 0.2, 0.5, 0.3 and roll 0.6 leave 0.4 after the first, which the second
        // covers, so index 1 is returned.
        float roll = Random.Range(0f, 1f);
        for (int i = 0; i < Bullets.Length; i++)
        {
            if (Bullets[i].creatMutiple >= roll)
            {
                return i;
            }
            roll -= Bullets[i].creatMutiple;
        }
        return 0;
    }
    private void OnDisable()
    {

    }
}

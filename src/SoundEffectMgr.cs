/*
 * Central audio player, kept alive across scenes through a static self set in Awake. Most single
 * clips go to effectAS as overlapping one-shots. Clips listed in E_UI_Tank, E_UI_Plane and
 * E_PK_Hurts go to speakAS instead, where each new clip stops the previous one. Background music
 * and one shared loop use bgAS and loopaudio. Further looped sounds are reference counted by clip
 * name, and each name gets one source, taken from an idle pool or cloned from loopaudio. The
 * volume setters and SetAllSoundPlay/SetAllSoundStop write to the sources, and beAllSoundPlay
 * decides whether a newly started counted sound can be heard.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 音效管理
/// </summary>
public class SoundEffectMgr : MonoBehaviour
{
    //自身实例化
    public static SoundEffectMgr self;
    //背景音乐
    public AudioSource bgAS;
    //普通音效
    public AudioSource effectAS;
    //语音播报
    public AudioSource speakAS;
    //循环播报
    public AudioSource loopaudio;


    //背景音乐
    public AudioClip M_BG_Menu;
    public AudioClip M_BG_Try;

    public AudioClip m_BG_Sky;
    public AudioClip M_BG_SkyBoss;


    //普通音效

    //返回按钮
    public AudioClip E_Btn_Back;
    //点击按钮
    public AudioClip E_Btn_Click;
    public AudioClip E_Btn_Start;

    //拆红包
    public AudioClip E_Open_ReadPacket;

    //游戏界面logo
    public AudioClip E_logo;
    //升级底部界面点出
    public AudioClip E_UpLV_Down;
    //升级界面
    public AudioClip E_UpLV_Ani;

    //坦克熊声音合集
    public AudioClip[] E_UI_Tank;

    //飞机熊声合集
    public AudioClip[] E_UI_Plane;

    //,星星结算
    public AudioClip[] E_Settle_Star;

    //通过关卡
    public AudioClip[] E_Pass_Level;

    public AudioClip E_Settle_Fail;


    public AudioClip E_Login_Get;
    public AudioClip E_Luckey_Get;

    //吃热气球三阶
    public AudioClip E_Role1_5;

    //光头强经典登场
    public AudioClip E_Ani_1_4;
    //坦克熊三阶变身
    public AudioClip E_Ani_1_3;
    //出现8小球
    public AudioClip E_Ani_App;
    //按住左边特效
    public AudioClip E_Ani_2_1;
    //靠近时炫光
    public AudioClip E_Ani_2_3;

    public AudioClip E_TargetApp;
    public AudioClip E_FlyToSky;
    public AudioClip E_SkyBossWarn;
    public AudioClip E_Tank6DuoJiao;
    public AudioClip E_FlySkillCome;
    public AudioClip E_T5_Try;
    public AudioClip E_T5_Hand;
    public AudioClip E_T5_Foot;
    public AudioClip E_PropShieldApp;
    public AudioClip E_PropTip;
    public AudioClip E_PropItem;
    public AudioClip E_LotteryGet;

    public AudioClip[] E_EndlessSuccess;
    public AudioClip E_TreasureOpen;
    public AudioClip E_Score;
    public AudioClip E_Repair;
    public AudioClip E_BuyChange;
    public AudioClip E_Settle_Success;


    [CNName("修复复活—熊声", false)]
    public AudioClip E_Relive_Speak;

    [CNName("合体机甲—技能熊声", false)]
    public AudioClip E_HT_Skill_Speak;
    [CNName("合体机甲—技能落地", false)]
    public AudioClip E_Skill_DownGround;

    [CNName("合体机甲—落地", false)]
    public AudioClip E_HT_DownGround;

    [CNName("合体机甲—解体", false)]
    public AudioClip E_HT_Break;

    [CNName("对战—倒计时", false)]
    public AudioClip E_PK_DownCount;
    [CNName("对战—匹配成功", false)]
    public AudioClip E_PK_Match;
    [CNName("对战死亡—熊声", false)]
    public AudioClip E_PK_Dead_Speak;
    [CNName("对战成功—熊声", false)]
    public AudioClip E_PK_Success_Speak;
    [CNName("对战搜索", false)]
    public AudioClip E_PK_Find;

    [CNName("对战点击", false)]
    public AudioClip E_PK_Touch;

    [CNName("对战撞击", false)]
    public AudioClip E_PK_Strike;


    [CNName("对战-光头强", false)]
    public AudioClip[] E_PK_GTQ_Speak;

    [CNName("对战—机甲熊", false)]
    public AudioClip E_PK_Player1_Speak;
    [CNName("对战—非机甲熊", false)]
    public AudioClip E_PK_Player2_Speak;

    public AudioClip E_PK_StartAni;



    public AudioClip E_Btn_Appear;
    public AudioClip E_Btn_Move;

    public AudioClip[] E_PK_AttackSpeak;

    /// <summary>
    /// Hit clips in this array go to speakAS through SetPlayEffectAC, just like the tank and plane
    /// voice clips.
    /// </summary>
    public AudioClip[] E_PK_Hurts;

    [CNName("机甲_合体熊声", false)]
    public AudioClip[] E_HT_Player_Speak;
    [CNName("机甲_合体特效声", false)]
    public AudioClip E_HT_Effect;

    //排行榜发送奖励
    [CNName("对战—排行榜奖励", false)]
    public AudioClip E_PkReward;

    //是否检测当前声音处于播放状态
    [NonSerialized]
    public bool beAllSoundPlay;

    //声音Loop播放  目前主要针对PK对战时弧形奔跑公用
    List<AudioSource> loopAudioSource = new List<AudioSource>();
    //使用过的音效列表
    List<AudioSource> loopAudioSourceUse = new List<AudioSource>();

    //音频剪辑播放下标 播放个数
    Dictionary<string, int> loopAudioClipCount = new Dictionary<string, int>();
    //音频剪辑未播放
    Dictionary<string, AudioSource> loopAudioDic = new Dictionary<string, AudioSource>();


    private void Awake()
    {
        self = this;
        // The instance and its cloned loop sources, which are its children, survive scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        // Clears the clip on the first frame speakAS is not playing, whether the clip ended or
        // SetStopSpeakAC stopped it.
        if (speakAS.clip)
        {
            if (!speakAS.isPlaying)
            {
                speakAS.clip = null;
            }
        }
    }


    //设置响应全局声效
    public void SetAllSoundPlay()
    {
        beAllSoundPlay = true;
        // Volumes go to a full 1, not back to any earlier level. SetSpeakAudioVolume also covers
        // the pooled loop sources, so SetLoopAudioSourceVolume runs twice here.
        SetBgAudioVolume(1);
        SetEffectAudioVolume(1);
        SetSpeakAudioVolume(1);
        SetLoopAudioSourceVolume(1);
    }

    //设置静止全局声效
    public void SetAllSoundStop()
    {
        beAllSoundPlay = false;
        SetBgAudioVolume(0);
        SetEffectAudioVolume(0);
        SetSpeakAudioVolume(0);
        SetLoopAudioSourceVolume(0);
    }


    //普通音效播放
    public void SetPlayEffectAC(AudioClip audioClip)
    {
        if (audioClip == null)
        {
            return;
        }

        //如果是熊声  走语音广播    如果是命中音效打击播报
        if (beRoleAudio(audioClip) || bePKHurtAudio(audioClip))
        {
            // A speech clip interrupts the previous speech clip instead of overlapping it.
            SetPlaySpeakAC(audioClip);
        }
        else
        {
            // PlayOneShot lets several effects overlap on one source at effectAS's volume.
            effectAS.PlayOneShot(audioClip);
        }

    }


    //普通音效播放
    public void SetPlayEffectAC(AudioClip audioClip,float volume)
    {
        if (beRoleAudio(audioClip) || bePKHurtAudio(audioClip))
        {
            SetPlaySpeakAC(audioClip);
        }
        else
        {
            // The volume argument scales this one shot only; clips routed to speech ignore it.
            effectAS.PlayOneShot(audioClip, volume);
        }

    }

    //语音播放播放
    public void SetPlaySpeakAC(AudioClip audioClip)
    {
        speakAS.Stop();
        speakAS.clip = audioClip;
        speakAS.Play();
    }

    //关闭语音
    public void SetStopSpeakAC()
    {
        speakAS.Stop();
    }



    //对应复用音频设置
    public void SetPlayloopAC(AudioClip audioClip)
    {
        // Replaces whatever loopaudio was playing; this shared source is separate from the counted
        // sources used by SetPlayLoopAudio.
        loopaudio.clip = audioClip;
        loopaudio.Play();
    }

    //开启音效
    public void SetPlayloopAC(bool isPlay)
    {
        if (isPlay == true)
        {
            loopaudio.Play();
        }
        else
        {
            loopaudio.Stop();
        }
    }

    //设置背景音乐
    public void SetPlayBgAC(AudioClip audioClip)
    {
        bgAS.clip = audioClip;
        bgAS.Play();
    }


    //设置背景音乐开关
    public void SetPlayBgAC(bool isPlay)
    {
        if (isPlay == true)
        {
            bgAS.Play();
        }
        else
        {
            bgAS.Stop();
        }
    }

    public void SetBgAudioVolume(float volume)
    {
        bgAS.volume = volume;
    }

    //设置语音广播调节
    public void SetSpeakAudioVolume(float volume)
    {
        // Speech volume also drives loopaudio and every pooled loop source, whether in use or
        // idle.
        loopaudio.volume = volume;
        speakAS.volume = volume;  //音效走 设置音频接口
        SetLoopAudioSourceVolume(volume);
    }

    //设置固定音效播放
    public void SetEffectAudioVolume(float volume)
    {
        effectAS.volume = volume;
    }


    //设置循环播报关闭
    public void SetLoopAudioStop()
    {
        loopaudio.Stop();
    }

    //判断是否熊声
    bool beRoleAudio(AudioClip audioClip)
    {
        // Matches by reference against the configured clip arrays, so a different clip object with
        // the same name does not match.
        for(int i = 0; i < E_UI_Tank.Length; i++)
        {
            if(audioClip == E_UI_Tank[i])
            {
                return true;
            }
        }               

        for (int i = 0; i < E_UI_Plane.Length; i++)
        {
            if (audioClip == E_UI_Plane[i])
            {
                return true;
            }
        }

        return false;
    }
   
    //判断是否PK命中音效
    public bool bePKHurtAudio(AudioClip audioClip)
    {
        for (int i = 0; i < E_PK_Hurts.Length; i++)
        {
            if (audioClip == E_PK_Hurts[i])
            {
                return true;
            }
        }
        return false;
    }


    //循环播放音频  如果是相同音频打击声  默认 只加一个播放器 ++
    public void SetPlayLoopAudio(AudioClip audioClip)
    {
        if (audioClip == null)
        {
            return;
        }

        string audioName = audioClip.name;
        AudioSource audioSource;
        //如果含有相同的标识
        if (loopAudioClipCount.ContainsKey(audioName) && loopAudioClipCount[audioName] > 0)
        {
            // If the name is already playing, only the count grows: a second play of the same clip
            // leaves one source with a count of 2.
            loopAudioClipCount[audioName]++;
        }
        else
        {
            // A count of 1 starts a source; both a missing key and a count left at 0 by
            // SetStopLoopAudio land here.
            loopAudioClipCount[audioName] = 1;
            audioSource = GetLoopAudioSource();
            loopAudioDic[audioName] = audioSource;
            audioSource.clip = audioClip;
            audioSource.Play();
            // A new source gets volume 1 or 0 from beAllSoundPlay, not the current speech volume.
            if (beAllSoundPlay)
            {
                audioSource.volume = 1;
            }
            else
            {
                audioSource.volume = 0;
            }
        }


    }

    //循环播放音频关闭  如果是相同音频打击声  默认 只-1 直到为0完全静默
    public void SetStopLoopAudio(AudioClip audioClip)
    {
        if (audioClip == null)
        {
            return;
        }

        string audioName = audioClip.name;
        //如果含有相同的标识
        if (loopAudioClipCount.ContainsKey(audioName)&& loopAudioClipCount[audioName] > 0)
        {
            // Each stop undoes one play: with a count of 2, the first stop leaves the sound
            // playing and the second stops it.
            loopAudioClipCount[audioName]--;

            //如果等于 0  清除
            if(loopAudioClipCount[audioName] <= 0)
            {
                // At 0 the source returns to the idle pool; the dictionary entry stays and is
                // overwritten by the next play of that name.
                loopAudioSource.Add(loopAudioDic[audioName]);
                loopAudioSourceUse.Remove(loopAudioDic[audioName]);
                loopAudioDic[audioName].Stop();
            }
        }
    }

    //获得当前播放声音
    public bool BeLoopAudioPlaying(AudioClip audioClip)
    {
        if (audioClip == null)
        {
            return false;
        }

        string audioName = audioClip.name;
        //如果含有相同的标识
        if (loopAudioClipCount.ContainsKey(audioName) && loopAudioClipCount[audioName] > 0 )
        {
            // Reports the reference count rather than AudioSource.isPlaying, so a source that has
            // finished still reports true while its count is above 0.
            return true;
        }
        return false;
    }


    AudioSource GetLoopAudioSource()
    {
        AudioSource audioSource;
        //如果有除使用外的备用  先复用
        if(loopAudioSource.Count > 0)
        {           
            // Takes the most recently pooled source first.
            audioSource = loopAudioSource[loopAudioSource.Count - 1];
            loopAudioSource.Remove(audioSource);
            loopAudioSourceUse.Add(audioSource);
            return audioSource;
        }
        else
        {
            // Instantiate clones loopaudio's whole GameObject with its settings, and the clone is
            // parented here so it persists with the manager.
            audioSource = Instantiate(loopaudio);
            audioSource.transform.SetParent(transform);
            loopAudioSourceUse.Add(audioSource);
            return audioSource;

        }
    }

    
    public void SetLoopAudioSourceVolume(float volume)
    {
        for (int i = 0; i < loopAudioSourceUse.Count; i++)
        {
            loopAudioSourceUse[i].volume = volume;
        }
        // Idle sources are set too, although SetPlayLoopAudio overwrites the volume whenever it
        // reuses one.
        for (int i = 0; i < loopAudioSource.Count; i++)
        {
            loopAudioSource[i].volume = volume;
        }
    }

    /// <summary>
    /// Stops and pools every loop source and clears the per-clip counts, so a later play of a clip
    /// starts its sound again and a later stop returns no source to the pool twice.
    /// </summary>
    public void SetClearAudioSource()
    {
        // loopAudioDic is left as it is; its entries are replaced when a clip's count restarts at
        // 1.
        loopAudioSource.AddRange(loopAudioSourceUse);
        loopAudioSourceUse.Clear();
        loopAudioClipCount.Clear();
        for (int i = 0; i < loopAudioSource.Count; i++)
        {
            loopAudioSource[i].Stop();
        }
    }


}

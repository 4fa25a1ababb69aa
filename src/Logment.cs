using LitJson;
using UnityEngine;

/// <summary>
/// The analytics records: each is handed to the game-centre SDK's log call.
/// </summary>
public class Logment : MonoBehaviour
{
    public static Logment self;

    AndroidJavaClass logCls;

    void Awake()
    {
        self = this;
        DontDestroyOnLoad(gameObject);
    }

    public static int GetChapterLevel()
    {
        return Data.self.selectChapterI + 1;
    }

    public void setCharge(ChargeLog log)
    {
        SendLog(1, log);
    }

    public void setConsumeLog(ConsumeLog log)
    {
        SendLog(2, log);
    }

    public void setDeathLog(DeathLog log)
    {
        SendLog(3, log);
    }

    public void setPageGoto(PageLog log)
    {
        SendLog(4, log);
    }

    // Sent the way LogPageManager sends its page log, with the record's kind as the log id.
    void SendLog(int logId, object log)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (logCls == null)
            {
                logCls = new AndroidJavaClass("com.dorteza.gamecenter.sdk.offline.api.LogAPI");
            }
            logCls.CallStatic("sendPageLogT", logId, JsonMapper.ToJson(log), "");
        }
    }
}

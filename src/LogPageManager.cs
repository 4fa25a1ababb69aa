using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class LogPageManager : MonoBehaviour
{
    private static LogPageManager _instance;

    private int _curTopPage = -1;
    private AndroidJavaClass mPayCls;
    private AndroidJavaClass mLogCls;

    private List<int> pages = new List<int>();

    Dictionary<int, int> caching = new Dictionary<int, int>();

    private int curTopPage
    {
        get
        {
            return _curTopPage;
        }
        set
        {
            _curTopPage = value;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (mPayCls == null)
                {
                    mPayCls = new AndroidJavaClass("com.dorteza.PaymentSdkV2.PaymentJoy");
                }
                SetMapId();
            }
        }
    }

    private void SetMapId()
    {
        if (mPayCls == null)
        {
            return;
        }

        mPayCls.CallStatic("setMapid", _curTopPage);
    }

    public int TopPageId
    {
        get { return curTopPage; }
    }

    public static LogPageManager Instance
    {
        get
        {
            if (_instance == null)
            {

                _instance = FindObjectOfType<LogPageManager>();
                if (_instance == null)
                {
                    var go = new GameObject("LogPageManager");
                    _instance = go.AddComponent<LogPageManager>();

                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public void Add(int pageId)
    {
        lock (pages)
        {
            if (!caching.ContainsKey(pageId))
            {
                caching[pageId] = 0;
            }
            ++caching[pageId];
            pages.Add(pageId);
            curTopPage = pageId;
        }
    }

    public void Remove(int pageId)
    {
        lock (pages)
        {
            pages.Remove(pageId);
            if (pages.Count > 0)
            {
                curTopPage = pages[pages.Count - 1];
            }
            else
            {
                curTopPage = 0;
            }
            
        }
    }

    public void Flush()
    {
#if !UNITY_WEBPLAYER
        SendPageShownLog();
#endif
    }

    private void SendPageShownLog()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }
        lock (pages)
        {
            if (mLogCls == null && Application.platform == RuntimePlatform.Android)
            {
                mLogCls = new AndroidJavaClass("com.dorteza.gamecenter.sdk.offline.api.LogAPI");
            }

            int id = 10;//版本号
            if (caching == null || caching.Count == 0)
            {
                return;
            }
            Dictionary<string, object> data = new Dictionary<string, object>();

            var enu = caching.Keys.GetEnumerator();
            string pageCounts = string.Empty;
            while (enu.MoveNext())
            {
                pageCounts += enu.Current + "_" + caching[enu.Current] + ",";
            }
            pageCounts = pageCounts.Substring(0, pageCounts.Length - 1);

            data["logid"] = id;
            data["data"] = pageCounts;

            string info = Json.Serialize(data);
            if (mLogCls != null)
            {
                Debug.Log("界面展示日志:" + info);
                mLogCls.CallStatic("sendPageLogT", id, info, "");
            }
            caching.Clear();
        }
    }

    public void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Flush();
        }
    }
}

/*
 * Sends one-time progress steps to an Android Java logging API, tagged with the app version code,
 * a channel id and a device id, and records in PlayerPrefs which steps were sent under each
 * version. Awake reads those identifiers from PlayerPrefs and, when the version, channel or device
 * id is missing, queries them from the Android runtime instead. Instance finds or creates a single
 * persistent object, and SendStep checks the stored flag, sends on Android and then records the
 * step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StepLoggerManager : MonoBehaviour
{
    private static StepLoggerManager _instance;

    private static object lockObj = new object();
    /// <summary>
    /// Falls back to FindObjectOfType, then to a new DontDestroyOnLoad object; the Awake of the
    /// component added to it also assigns _instance.
    /// </summary>
    public static StepLoggerManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<StepLoggerManager>();
                if (_instance == null)
                {
                    GameObject go = new GameObject("StepLoggerManager");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<StepLoggerManager>();
                }
            }
            return _instance;
        }
    }

    private int version;
    public string appId = "-1";
    private string channelId = "0";
    private string imei = string.Empty;
    public bool printSendData = false;
    IEnumerator ReadConfig()
    {
        yield break;
    }

    void Awake()
    {
        // Set unconditionally, so a later-awakened instance replaces an earlier one as Instance.
        _instance = this;
        DontDestroyOnLoad(this.gameObject);
        var versionStr = PlayerPrefs.GetString("version", "0");
        // An unparsable stored version leaves version at 0, which sends Awake into the runtime
        // lookup.
        int.TryParse(versionStr, out version);
        appId = PlayerPrefs.GetString("appId", string.Empty);
        channelId = PlayerPrefs.GetString(("channelid"), string.Empty);
        imei = PlayerPrefs.GetString("imei", string.Empty);
        Debug.Log("version = " + version);
        Debug.Log("channelId = " + channelId);
        Debug.Log("imei = " + imei);
        Debug.Log("appId = " + appId);
        // This branch refreshes only the version, channel and device id; appId keeps whatever
        // PlayerPrefs held, which may be empty.
        if (version <= 0 || string.IsNullOrEmpty(channelId) || string.IsNullOrEmpty(imei) || string.IsNullOrEmpty(appId))
        {
            StartCoroutine(ReadConfig());
            try
            {
                // On other platforms the fields keep their PlayerPrefs values.
                if (Application.platform == RuntimePlatform.Android)
                {
                    // The using blocks release the Java object references once the lookups finish.
                    using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        var packageManager = activity.Call<AndroidJavaObject>("getPackageManager");

                        if (packageManager != null)
                        {
                            var packageName = activity.Call<string>("getPackageName");
                            // Calling getPackageInfo with flags 0 on the running package gives its
                            // versionCode.
                            version = packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0)
                                .Get<int>("versionCode");
                        }
                        using (AndroidJavaClass sdk = new AndroidJavaClass("com.dorteza.gamecenter.sdk.offline.api.SdkAPI"))
                        {
                            channelId = sdk.CallStatic<string>("getChannelId");
                        }
                        // The "phone" system service is Android's telephony manager.
                        var telephonyMgr = activity.Call<AndroidJavaObject>("getSystemService", "phone");
                        if (telephonyMgr != null)
                        {
                            // This can throw without phone-state permission; imei then stays
                            // empty, and the deviceUniqueIdentifier fallback below fills it.
                            try
                            {
                                imei = telephonyMgr.Call<string>("getDeviceId");
                            }
                            catch (System.Exception ex)
                            {
                                Debug.LogError("get deviceId error:" + ex.Message);
                            }
                        }
                        //如果获取不到设备imei，则获取设备 id
                        if (string.IsNullOrEmpty(imei))
                        {
                            imei = SystemInfo.deviceUniqueIdentifier;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A Java failure anywhere in this block skips the remaining lookups and keeps any
                // values already read.
                Debug.LogError("get versionCode error:" + ex.Message);
            }
        }
    }

    public void SendStep(int step)
    {
        // Each step is sent once per version.
        if (IsStepSend(step))
        {
            return;
        }
        // Off Android nothing is sent, yet the step is still recorded, so later calls for it
        // return early.
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass log = new AndroidJavaClass("com.dorteza.gamecenter.sdk.offline.api.LogAPI"))
            {
                // If this Java call throws, the exception leaves SendStep before SaveStepSaved
                // runs, so the step is tried again on the next call.
                log.CallStatic("sendStepLogT", step, version, channelId, imei);
            }
        }
        SaveStepSaved(step);
    }

    void SaveStepSaved(int step)
    {
        // The key is the step and the version, apart, so step 1 at version 12 and step 11 at
        // version 2 give different keys.
        PlayerPrefs.SetInt("Step_Logger_" + step + "_" + version, 1);
        // Saving at once keeps a sent step recorded even if the app quits right afterward.
        PlayerPrefs.Save();
    }

    bool IsStepSend(int step)
    {
        // A missing key reads as 0, so a step that was never sent returns false.
        return PlayerPrefs.GetInt("Step_Logger_" + step + "_" + version, 0) == 1;
    }
}

// Stand-in for the carrier billing SDK's Java class com.dorteza.PaymentSdkV2.PaymentJoy: it never pays; every charge is answered unpaid ("2").
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using android.app;
using com.unity3d.player;

namespace com.dorteza.PaymentSdkV2
{
    [JavaClass("com.dorteza.PaymentSdkV2.PaymentJoy")]
    public class PaymentJoy
    {
        public const int Unpaid = 2;

        public string handleName;
        public List<int> charges = new List<int>(); // charge indices asked for, in order
        public Dictionary<string, string> missedOrders = new Dictionary<string, string>(); // payment point -> count paid but not delivered; only a test sets it
        public string simType = "NOSIM"; // CM, CT, CU or NOSIM
        public string payType = "SMS";
        public bool bwc;
        public bool musicOn = true;
        public bool moreGame;
        public string aboutText = "关于\n坦克与飞机的射击游戏。";
        public string helpText = "帮助\n左右移动，按键射击，打倒敌人过关。";

        public void setMapid(int id)
        {
        }

        public void onCreate(Activity activity)
        {
        }

        public void setHandleName(string name)
        {
            handleName = name;
            // Orders paid but not delivered are reported to the handle on each start.
            if (missedOrders.Count > 0)
            {
                UnityPlayer.UnitySendMessage(name, "MissionOrders", JsonMapper.ToJson(missedOrders));
            }
        }

        public void doCharge(int index)
        {
            charges.Add(index);
            UnityPlayer.UnitySendMessage(handleName, "handleResult", Unpaid.ToString());
        }

        public void doCharge(int index, string channel)
        {
            doCharge(index);
        }

        public int getResult(int index)
        {
            return charges.Contains(index) ? Unpaid : -1;
        }

        // The SDK's exit dialog, confirmed: the app ends as the player's quit does.
        public void exitGame(Activity activity)
        {
            Engine.Quit();
        }

        public bool haveMoreGame()
        {
            return moreGame;
        }

        public void startMoreGame(Activity activity)
        {
        }

        public void pause(Activity activity)
        {
        }

        public bool isMusicon()
        {
            return musicOn;
        }

        public bool IsHaveInternet(Activity activity)
        {
            return Engine.NetworkOn;
        }

        public bool isCT()
        {
            return simType == "CT";
        }

        public bool isCMuser()
        {
            return simType == "CM";
        }

        public string getPcardType(Activity activity)
        {
            return simType;
        }

        public void initOperator(Activity activity)
        {
        }

        public void setMobileNet(Activity activity, bool on)
        {
        }

        public string getPayType()
        {
            return payType;
        }

        public bool getBwc()
        {
            return bwc;
        }

        public string getaboutstr()
        {
            return aboutText;
        }

        public string gethelpstr()
        {
            return helpText;
        }
    }
}

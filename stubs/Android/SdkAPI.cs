// Stand-in for the game-centre SDK's Java class com.dorteza.gamecenter.sdk.offline.api.SdkAPI: account, CD keys, switches, ranks, pages.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;
using android.app;
using com.unity3d.player;

namespace com.dorteza.gamecenter.sdk.offline.api
{
    [JavaClass("com.dorteza.gamecenter.sdk.offline.api.SdkAPI")]
    public class SdkAPI
    {
        public struct GameData
        {
            public int score, time, distance, deadRoadName, otherScore, baseScore;
        }

        public string handleName = "AldeniaManager";
        public string channelId = "0000000";
        public string uid = "10000001";
        public string nickName = "";
        public Dictionary<string, string[]> cdKeys = new Dictionary<string, string[]> { { "UNLOCK05", new string[] { "3_1_5" } } };
        public HashSet<string> usedCdKeys = new HashSet<string>();
        public Dictionary<string, string> packs = new Dictionary<string, string> { { "ShowGiftsbox", "1_0_100_1" } }; // the switches getPacksListT answers in "param"; gift rows "pack_screen_chance_shows"
        public GameData game; // what setGame* last set
        public List<GameData> ranks = new List<GameData>(); // each upload, in order
        public bool hasActivity;
        public int unreadMail;

        public void initAPIT(Activity activity, int appId, string extra)
        {
        }

        public string getChannelId()
        {
            return channelId;
        }

        public string getUid()
        {
            return uid;
        }

        public string getNickNameT()
        {
            return nickName;
        }

        public void updateNickNameT(string name, string callback)
        {
            if (Engine.NetworkOn)
            {
                nickName = name;
            }
            Answer(callback, Engine.NetworkOn ? "{\"status\":1,\"msg\":\"ok\"}" : "{\"status\":0,\"msg\":\"no network\"}");
        }

        public void showKefu()
        {
        }

        public void getCDKeyT(string key, string callback)
        {
            string[] rewards;
            if (Engine.NetworkOn && !usedCdKeys.Contains(key) && cdKeys.TryGetValue(key, out rewards))
            {
                usedCdKeys.Add(key);
                Answer(callback, "{\"status\":1,\"data\":" + JsonMapper.ToJson(rewards) + "}");
            }
            else
            {
                Answer(callback, "{\"status\":0,\"msg\":\"invalid key\"}");
            }
        }

        public void getPacksListT(string callback)
        {
            // The server adds its date, here this machine's, as "yyyy-MM-dd".
            Dictionary<string, string> param = new Dictionary<string, string>(packs) { ["datetime"] = DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) };
            Answer(callback, Engine.NetworkOn ? "{\"param\":" + JsonMapper.ToJson(param) + "}" : "");
        }

        public void getAddRankT(string type, string callback)
        {
            Answer(callback, JsonMapper.ToJson(ranks));
        }

        public void uploadRankDataT(string extra)
        {
            ranks.Add(game);
        }

        public void setGameScore(int v) { game.score = v; }
        public void setGameTime(int v) { game.time = v; }
        public void setGameDistance(int v) { game.distance = v; }
        public void setGameDeadRoadName(int v) { game.deadRoadName = v; }
        public void setGameOtherScore(int v) { game.otherScore = v; }
        public void setGameBaseScore(int v) { game.baseScore = v; }
        public void setPlayerScore(int v) { }
        public void setPlayerDayCharge(int v) { }
        public void setPlayerTotalPrice(int v) { }
        public void setPlayerLevel(int v) { }
        public void setPlayerDropCount(string v) { }

        public void getAdPage()
        {
        }

        public void showInitAdByPositionT(int position)
        {
        }

        public void getMailPage()
        {
        }

        public int getNeverReadMailNum()
        {
            return unreadMail;
        }

        public bool getActivityPage()
        {
            return hasActivity;
        }

        public void getSignPage()
        {
        }

        void Answer(string callback, string message)
        {
            UnityPlayer.UnitySendMessage(handleName, callback, message);
        }
    }
}

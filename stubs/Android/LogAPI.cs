// Stand-in for the game-centre SDK's Java class com.dorteza.gamecenter.sdk.offline.api.LogAPI: keeps every log and install step it receives.
using System.Collections.Generic;
using UnityEngine;

namespace com.dorteza.gamecenter.sdk.offline.api
{
    [JavaClass("com.dorteza.gamecenter.sdk.offline.api.LogAPI")]
    public class LogAPI
    {
        public List<KeyValuePair<int, string>> pageLogs = new List<KeyValuePair<int, string>>(); // log id and JSON of each send, in order
        public List<string> steps = new List<string>(); // "step version channel deviceId" of each install step, in order

        public void sendPageLogT(int logId, string info, string extra)
        {
            pageLogs.Add(new KeyValuePair<int, string>(logId, info));
        }

        public void sendStepLogT(int step, int version, string channelId, string deviceId)
        {
            steps.Add(step + " " + version + " " + channelId + " " + deviceId);
        }
    }
}

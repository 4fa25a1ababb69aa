// Stand-in for the game-centre SDK's Java class com.dorteza.gamecenter.sdk.offline.api.LogAPI: keeps every page-log batch it receives.
using System.Collections.Generic;
using UnityEngine;

namespace com.dorteza.gamecenter.sdk.offline.api
{
    [JavaClass("com.dorteza.gamecenter.sdk.offline.api.LogAPI")]
    public class LogAPI
    {
        public List<string> pageLogs = new List<string>(); // the JSON of each batch, in order

        public void sendPageLogT(int logId, string info, string extra)
        {
            pageLogs.Add(info);
        }
    }
}

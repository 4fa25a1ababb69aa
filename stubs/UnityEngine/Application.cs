// Stand-in for UnityEngine's Application: an Android phone; scene loads come from Engine.Scenes.
using System;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// These values are fixed to an Android phone that is never the editor, whatever the host.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }

        public static NetworkReachability internetReachability
        {
            get { return Engine.NetworkOn ? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.NotReachable; }
        }

        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            AsyncOperation op = new AsyncOperation { scene = levelName };
            Engine.loads.Add(op);
            return op;
        }
    }

    public enum RuntimePlatform
    {
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork
    }
}

// Stand-in for the Java class com.unity3d.player.UnityPlayer: the current activity, and UnitySendMessage delivered on the next frame.
using System.Collections.Generic;
using UnityEngine;
using android.app;

namespace com.unity3d.player
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class UnityPlayer
    {
        static List<string[]> messages = new List<string[]>();

        /// <summary>
        /// This is an instance field here, so each UnityPlayer holds its own Activity; the Java
        /// class keeps currentActivity static.
        /// </summary>
        public Activity currentActivity = new Activity();

        static UnityPlayer()
        {
            Engine.OnFrame += Deliver;
        }

        public static void UnitySendMessage(string gameObject, string methodName, string message)
        {
            messages.Add(new string[] { gameObject, methodName, message });
        }

        static void Deliver()
        {
            List<string[]> now = messages;
            messages = new List<string[]>();
            foreach (string[] m in now)
            {
                GameObject go = GameObject.Find(m[0]);
                if (go != null)
                {
                    go.SendMessage(m[1], m[2]);
                }
            }
        }
    }
}

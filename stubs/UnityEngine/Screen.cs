// Stand-in for UnityEngine's Screen, SleepTimeout and SystemInfo: a 960x540 phone screen.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 960; } }
        public static int height { get { return 540; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class SystemInfo
    {
        // Made once per data folder, as a phone's id stays the same.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Engine.DataFolder, "device-id");
                if (!File.Exists(file))
                {
                    Directory.CreateDirectory(Engine.DataFolder);
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                }
                return File.ReadAllText(file);
            }
        }
    }
}

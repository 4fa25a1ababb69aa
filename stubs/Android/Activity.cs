// Stand-in for the Android framework objects StepLoggerManager reaches: the activity, its package manager and telephony.
using android.content.pm;
using android.telephony;

namespace android.app
{
    public class Activity
    {
        public string packageName = "com.example.game";
        public PackageManager packageManager = new PackageManager();
        public TelephonyManager telephony = new TelephonyManager();

        public PackageManager getPackageManager()
        {
            return packageManager;
        }

        public string getPackageName()
        {
            return packageName;
        }

        public object getSystemService(string name)
        {
            // Every service name but "phone" gives null here, unlike Android, which returns its
            // other system services.
            return name == "phone" ? telephony : null;
        }
    }
}

namespace android.content.pm
{
    public class PackageManager
    {
        public PackageInfo package = new PackageInfo();

        public PackageInfo getPackageInfo(string packageName, int flags)
        {
            return package;
        }
    }

    public class PackageInfo
    {
        public int versionCode = 1;
    }
}

namespace android.telephony
{
    public class TelephonyManager
    {
        public string deviceId = "860000000000001";

        public string getDeviceId()
        {
            return deviceId;
        }
    }
}

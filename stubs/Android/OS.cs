// Stand-in of Android.OS, Android.Net, Android.Media, Android.Telephony, Android.Provider and
// Android.Util: bundles, the app's process (killing it ends the device), URIs, the default ringtone,
// the device's id, the settings screens' actions and the screen's metrics.
using System.Collections.Generic;
using Android.StandIn;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void PutInt(string key, int value)
        {
            values[key] = value;
        }

        public int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object value) && value is int i ? i : defaultValue;
        }

        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public string GetString(string key)
        {
            return values.TryGetValue(key, out object value) ? value as string : null;
        }

        public void PutAll(Bundle bundle)
        {
            foreach (var value in bundle.values)
            {
                values[value.Key] = value.Value;
            }
        }
    }

    public class Message : Java.Lang.Object
    {
    }

    public static class Process
    {
        public static int MyPid()
        {
            return System.Environment.ProcessId;
        }

        public static void KillProcess(int pid)
        {
            // The pid is ignored, so any pid ends the device, while Android kills only the given
            // process.
            Phone.Kill();
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string uri;

        Uri(string uri)
        {
            this.uri = uri;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return uri;
        }
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            // The type is ignored, so Ringtone also gives the notification sound, unlike Android,
            // which gives the ringtone's own default for Ringtone.
            return Android.Net.Uri.Parse("content://settings/system/notification_sound");
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public string DeviceId => Phone.DeviceId;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionSettings = "android.settings.SETTINGS";
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels => Phone.WidthPixels;
        public int HeightPixels => Phone.HeightPixels;
        public float Density => Phone.Density;
    }
}

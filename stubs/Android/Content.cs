// Stand-in of Android.Content (+ .PM, .Res) and Android.Preferences: contexts, intents, the package
// manager (from the head's AndroidManifest.xml), resources and assets, broadcast receivers, and
// shared preferences kept in a file of the device's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.StandIn;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string WindowService = "window";
        public const string TelephonyService = "phone";

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public PackageManager PackageManager => PackageManager.Instance;
        public string PackageName => PackageManager.Instance.PackageName;
        public Resources Resources { get; } = new Resources();
        public AssetManager Assets { get; } = new AssetManager();

        /// <summary>
        /// Only the window and phone names are served here, with a new manager on every call. Every
        /// other name gives null, while Android also serves many more services, such as
        /// connectivity or input method.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case WindowService:
                    return new Android.Views.WindowManager();
                case TelephonyService:
                    return new Android.Telephony.TelephonyManager();
            }
            return null;
        }

        public virtual void StartActivity(Intent intent)
        {
            Phone.StartActivity(intent, null, -1);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        MultipleTask = 0x8000000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        NoHistory = 0x40000000
    }

    /// <summary>
    /// An intent: Component is the app's activity it starts; one without is another app's business and
    /// shows on the device's screen.
    /// </summary>
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";

        string mimeType;
        string chooserTitle;
        Intent chooserTarget;
        readonly List<string> categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// The context is ignored and only the activity type is kept, whereas Android's Intent also
        /// records the context's package in its component.
        /// </summary>
        public Intent(Context context, Type type)
        {
            Component = type;
        }

        public string Action { get; }
        public Type Component { get; }
        public Android.Net.Uri Data { get; private set; }
        public Bundle Extras { get; private set; }
        public ActivityFlags Flags { get; private set; }

        public static Intent CreateChooser(Intent target, string title)
        {
            return new Intent(ActionChooser) { chooserTarget = target, chooserTitle = title };
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent AddCategory(string category)
        {
            categories.Add(category);
            return this;
        }

        public Intent SetType(string type)
        {
            mimeType = type;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent PutExtras(Bundle extras)
        {
            if (Extras == null)
            {
                Extras = new Bundle();
            }
            Extras.PutAll(extras);
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            var extras = new Bundle();
            extras.PutString(name, value);
            return PutExtras(extras);
        }

        public string GetStringExtra(string name)
        {
            return Extras?.GetString(name);
        }

        /// <summary>
        /// Gives the action or class name, then the data, type and chooser, separated by spaces,
        /// rather than Android's "Intent { act=... }" form.
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string> { Action ?? Component?.Name };
            if (Data != null)
            {
                parts.Add(Data.ToString());
            }
            if (mimeType != null)
            {
                parts.Add(mimeType);
            }
            if (chooserTarget != null)
            {
                parts.Add("\"" + chooserTitle + "\": " + chooserTarget);
            }
            return string.Join(" ", parts);
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Permission { get; set; }
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        string GetString(string key, string defValue);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    /// <summary>
    /// Shared preferences in $HOME/shared_prefs/NAME.xml, in Android's format:
    /// &lt;map&gt;&lt;boolean name="Auth" value="true" /&gt;&lt;string name="mobileNo"&gt;…&lt;/string&gt;&lt;/map&gt;.
    /// </summary>
    class FileSharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public FileSharedPreferences(string name)
        {
            path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "shared_prefs", name + ".xml");
            if (File.Exists(path))
            {
                foreach (var element in XDocument.Load(path).Root.Elements())
                {
                    string key = (string)element.Attribute("name");
                    // Every element other than boolean is read as a string from its text. So an
                    // int, long or float entry, which Android keeps in a value attribute, reads as
                    // an empty string.
                    values[key] = element.Name == "boolean" ? (object)((string)element.Attribute("value") == "true") : element.Value;
                }
            }
        }

        /// <summary>
        /// The editor is the preferences object itself, so a Put is seen by GetBoolean and
        /// GetString at once, before Apply. On Android, edits stay pending until Apply or Commit.
        /// </summary>
        public ISharedPreferencesEditor Edit()
        {
            return this;
        }

        public bool GetBoolean(string key, bool defValue)
        {
            lock (values)
            {
                return values.TryGetValue(key, out object value) && value is bool b ? b : defValue;
            }
        }

        public string GetString(string key, string defValue)
        {
            lock (values)
            {
                return values.TryGetValue(key, out object value) && value is string s ? s : defValue;
            }
        }

        public ISharedPreferencesEditor PutBoolean(string key, bool value)
        {
            lock (values)
            {
                values[key] = value;
            }
            return this;
        }

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            lock (values)
            {
                values[key] = value;
            }
            return this;
        }

        public void Apply()
        {
            // Writes the whole file before returning, whereas Android's Apply updates memory at
            // once and writes to disk in the background.
            lock (values)
            {
                var map = new XElement("map", values.Select(v => v.Value is bool b
                    ? new XElement("boolean", new XAttribute("name", v.Key), new XAttribute("value", b ? "true" : "false"))
                    : new XElement("string", new XAttribute("name", v.Key), v.Value)));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                new XDocument(map).Save(path);
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024
    }

    public enum Permission
    {
        Granted = 0,
        Denied = -1
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    /// <summary>Only the app itself is installed: its package name and version name come from AndroidManifest.xml.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        internal string PackageName => (string)Manifest.Attribute("package");
        string VersionName => (string)Manifest.Attribute(AndroidNs + "versionName");
        XElement manifest;

        XElement Manifest => manifest ?? (manifest = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root);

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            return packageName == PackageName && Phone.MainLauncher != null ? new Intent(Android.App.Application.Context, Phone.MainLauncher) : null;
        }

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // A package other than the app throws ArgumentException here, not Android's
            // PackageManager.NameNotFoundException. The flags argument is ignored.
            if (packageName != PackageName)
            {
                throw new ArgumentException("Package not installed: " + packageName);
            }
            return new PackageInfo { PackageName = PackageName, VersionName = VersionName };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Android.Util.DisplayMetrics DisplayMetrics => new Android.Util.DisplayMetrics();

        /// <summary>No resource is looked up by name here (renderers are never created): 0, "not found".</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            return 0;
        }
    }

    /// <summary>The head's Assets folder, copied beside the program.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        static Android.Content.ISharedPreferences preferences;

        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
        {
            return preferences ?? (preferences = new Android.Content.FileSharedPreferences(context.PackageName + "_preferences"));
        }
    }
}

// Stand-in of the Android libraries the head calls: the support library (WakefulBroadcastReceiver, and
// the namespaces MyWCC imports), Felipecsl's GifImageView, and Plugin.Permissions' Android half.
using Android.Content;

namespace Android.Support.V4.App
{
    /// <summary>Imported by MyWCC only.</summary>
    public static class ActivityCompat
    {
    }
}

namespace Android.Support.V4.Content
{
    public abstract class WakefulBroadcastReceiver : BroadcastReceiver
    {
    }
}

namespace Android.Support.V4.Content.PM
{
    /// <summary>Imported by MyWCC only.</summary>
    public static class ShortcutManagerCompat
    {
    }
}

namespace Felipecsl.GifImageViewLibrary
{
    /// <summary>Keeps the GIF's bytes; "plays" it once started.</summary>
    public class GifImageView : Android.Views.View
    {
        byte[] bytes;
        bool animating;

        public GifImageView(Context context) : base(context)
        {
        }

        public void SetBytes(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public void StartAnimation()
        {
            animating = true;
        }

        public override string ToString()
        {
            return "GIF of " + (bytes?.Length ?? 0) + " bytes" + (animating ? ", playing" : "");
        }
    }
}

namespace Plugin.Permissions
{
    /// <summary>The Android half of Plugin.Permissions; the CrossPermissions stand-in answers at once, so no request waits here.</summary>
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        public void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

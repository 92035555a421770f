// Stand-in of Android.Views, Android.Widget, Android.Graphics (+ .Drawables) and Android.Webkit: the
// view members the renderers, MyWCC and SplashActivity call, the window's rotation (the device's),
// and bitmaps that keep their bytes as they are. Nothing is drawn.
using System;
using System.Globalization;
using System.IO;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.StandIn;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        CenterVertical = 16
    }

    public enum SurfaceOrientation
    {
        Rotation0 = 0,
        Rotation90 = 1,
        Rotation180 = 2,
        Rotation270 = 3
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Resources Resources => Context?.Resources;
        public int Id { get; set; }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public void SetBackgroundResource(int resid)
        {
        }

        public void SetBackgroundColor(Color color)
        {
        }
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation => Phone.Rotation;
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }
}

namespace Android.Views.InputMethods
{
    /// <summary>Imported by MyWCC only.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
    }
}

namespace Android.Widget
{
    public class TextView : Android.Views.View
    {
        readonly Drawable[] compoundDrawables = new Drawable[4];

        public TextView(Context context) : base(context)
        {
        }

        public Android.Views.GravityFlags Gravity { get; set; }
        public int CompoundDrawablePadding { get; set; }
        public float TextSize { get; set; }
        public string Hint { get; set; }
        public PaintFlags PaintFlags { get; set; }

        public Drawable[] GetCompoundDrawables()
        {
            return (Drawable[])compoundDrawables.Clone();
        }

        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom)
        {
            compoundDrawables[0] = left;
            compoundDrawables[1] = top;
            compoundDrawables[2] = right;
            compoundDrawables[3] = bottom;
        }

        public void SetHintTextColor(Color color)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }
}

namespace Android.Graphics
{
    [Flags]
    public enum PaintFlags
    {
        AntiAlias = 1,
        UnderlineText = 8
    }

    public struct Color
    {
        public Color(int argb)
        {
            Argb = argb;
        }

        public int Argb { get; }

        /// <summary>"#RRGGBB" or "#AARRGGBB"; anything else throws, as on Android.</summary>
        public static Color ParseColor(string colorString)
        {
            // Color names such as "red" or "gray" throw here, while Android's parseColor also
            // accepts a short list of names.
            if (colorString == null || !colorString.StartsWith("#") || (colorString.Length != 7 && colorString.Length != 9)
                || !uint.TryParse(colorString.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
            {
                throw new ArgumentException("Unknown color");
            }
            return new Color((int)(colorString.Length == 7 ? value | 0xFF000000 : value));
        }
    }

    /// <summary>A bitmap keeps the bytes it was decoded from; scaling and compressing leave them as they are.</summary>
    public class Bitmap : Java.Lang.Object
    {
        readonly byte[] bytes;

        internal Bitmap(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public enum CompressFormat
        {
            Jpeg,
            Png
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(src.bytes);
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            stream.Write(bytes, 0, bytes.Length);
            return true;
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // Always gives a bitmap, even for bytes that are not an image, whereas Android's
            // decodeByteArray returns null when it cannot decode them.
            var bytes = new byte[length];
            Array.Copy(data, offset, bytes, 0, length);
            return new Bitmap(bytes);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }
}

namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class JsResult : Java.Lang.Object
    {
    }

    public class WebView : Android.Views.View
    {
        public WebView(Context context) : base(context)
        {
        }

        public HitTestResult GetHitTestResult()
        {
            // The result's Extra is never set, so it is always null here, while Android fills it
            // with the link or image address under the touch.
            return new HitTestResult();
        }

        public class HitTestResult : Java.Lang.Object
        {
            public string Extra { get; }
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result)
        {
            return false;
        }

        public virtual void OnReceivedTitle(WebView view, string title)
        {
        }

        public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Android.OS.Message resultMsg)
        {
            return false;
        }

        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {
            return false;
        }

        public abstract class FileChooserParams : Java.Lang.Object
        {
            public abstract Intent CreateIntent();

            public static Java.Lang.Object[] ParseResult(int resultCode, Intent data)
            {
                return resultCode != (int)Android.App.Result.Ok || data?.Data == null ? null : new Java.Lang.Object[] { data.Data };
            }
        }
    }
}

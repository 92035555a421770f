/*
 * Android renderer for XLabel. It underlines the text of every such label and shows an optional
 * left-hand icon from the drawables, applied when the renderer attaches and again whenever the
 * icon property changes.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Widget;
using Android.App;
using Android.Graphics.Drawables;
using VELTEZA.Droid;
using Android.Graphics;

[assembly: ExportRenderer(typeof(VELTEZA.XLabel), typeof(XLabelRendrer))]
namespace VELTEZA.Droid
{
    public class XLabelRendrer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            // The OR keeps the existing paint flags, such as antialiasing, and adds underline.
            Control.PaintFlags = Control.PaintFlags | PaintFlags.UnderlineText;
        }
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            XLabel element = (XLabel)Element;
            if (e.PropertyName == "Renderer")
            {
                if (element.LeftIconSource != null)
                {
                    string img = element.LeftIconSource;
                    // The name is passed on without removing ".png", unlike the date picker, so it
                    // must match what ResourceManager expects.
                    Android.Graphics.Drawables.Drawable icon = ResourceManager.GetDrawable(this.Resources, img);
                    Android.Graphics.Drawables.Drawable[] drawables = Control.GetCompoundDrawables();
                    // The 10-pixel bottom padding is set only on this first pass, not when the
                    // icon changes later.
                    Control.SetPadding(0, 0, 0, 10);
                    Control.SetCompoundDrawablesWithIntrinsicBounds(icon, drawables[1], drawables[2], drawables[3]);

                }
            }
            // The name is matched against XEntry's property, so XLabel's icon property must use
            // the same name.
            if (e.PropertyName == XEntry.LeftIconSourceProperty.PropertyName)
            {
                string img = element.LeftIconSource;
                Android.Graphics.Drawables.Drawable icon = ResourceManager.GetDrawable(this.Resources, img);
                Android.Graphics.Drawables.Drawable[] drawables = Control.GetCompoundDrawables();
                Control.SetCompoundDrawablesWithIntrinsicBounds(icon, drawables[1], drawables[2], drawables[3]);
            }
        }
    }
}

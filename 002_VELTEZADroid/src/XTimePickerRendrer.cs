/*
 * Android renderer for XTimePicker. When the renderer attaches, it adds a right-hand icon from the
 * drawables if one is set, with extra padding so the text does not touch it.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Android.Content;
using Android.Widget;
using System.ComponentModel;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Util;
using VELTEZA.Droid;
 
[assembly: ExportRenderer(typeof(VELTEZA.XTimePicker), typeof(XTimePickerRendrer))]
namespace VELTEZA.Droid
{
    public class XTimePickerRendrer : TimePickerRenderer
    {
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            XTimePicker element = (XTimePicker)Element;

            if (e.PropertyName == "Renderer")
            {
                if (element.RightIconSource != null)
                {
                    // Raw pixels: 10 on the left and 30 on the right to leave room for the icon.
                    Control.SetPadding(10, 0, 30, 0);
                    string img = element.RightIconSource;
                    Android.Graphics.Drawables.Drawable icon = ResourceManager.GetDrawable(this.Resources, img);
                    Android.Graphics.Drawables.Drawable[] drawables = Control.GetCompoundDrawables();
                    // Only the right slot, index 2, is replaced, and any left, top or bottom
                    // drawables stay.
                    Control.SetCompoundDrawablesWithIntrinsicBounds(drawables[0], drawables[1], icon, drawables[3]);

                }
            }
        }
    }
}

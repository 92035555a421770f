/*
 * Android renderer for XDatePicker. When the control is created, it sets vertical centring, icon
 * spacing and a small font. On property changes, it loads a background and a right-hand icon from
 * the app's drawables by name. A "Renderer" change applies the values the element already has.
 * Later changes to either property are applied one at a time, and a null value clears them.
 */
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Widget;
using Android.Content;
using VELTEZA.Droid;
using Android.Graphics;
[assembly: ExportRenderer(typeof(VELTEZA.XDatePicker), typeof(XDatePickerRendrer))]
namespace VELTEZA.Droid
{
    public class XDatePickerRendrer : DatePickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
        {
            base.OnElementChanged(e);
            XDatePicker element = (XDatePicker)Element;
            //gravity
            Control.Gravity = Android.Views.GravityFlags.CenterVertical;
            //Compound Drawable Padding
            Control.CompoundDrawablePadding = 32;
            //Font Size
            Control.TextSize = 10;
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            XDatePicker element = (XDatePicker)Element;

            // This change is raised when the renderer is attached, which makes it the first chance
            // to apply values set in XAML.
            if (e.PropertyName == "Renderer")
            {
                if (element.BackgroundSource != null)
                {
                    string img = element.BackgroundSource;
                    // Resource names have no extension, so "calendar.png" is looked up as
                    // "calendar".
                    img = img.Replace(".png","");
                    // GetIdentifier returns 0 when no drawable has that name, which leaves the
                    // control with no background.
                    int resID = Context.Resources.GetIdentifier(img, "drawable", Context.PackageName);
                    Control.SetBackgroundResource(resID);
                }
                if (element.RightIconSource != null)
                {
                    string img = element.RightIconSource;
                    img = img.Replace(".png", "");
                    Android.Graphics.Drawables.Drawable icon = ResourceManager.GetDrawable(this.Resources, img);
                    Android.Graphics.Drawables.Drawable[] drawables = Control.GetCompoundDrawables();
                    // The compound drawables are ordered left, top, right and bottom. Only index 2
                    // is replaced, and the others are kept.
                    Control.SetCompoundDrawablesWithIntrinsicBounds(drawables[0], drawables[1], icon, drawables[3]);
                }
            }

            // Property names are matched against XEntry's bindable properties, so XDatePicker's
            // properties must use the same names. As in the first pass the icon goes in the right
            // slot (index 2); a null source clears it.
            if (e.PropertyName == XEntry.RightIconSourceProperty.PropertyName)
            {
                string img = element.RightIconSource;
                img = img?.Replace(".png", "");
                Android.Graphics.Drawables.Drawable icon = img == null ? null : ResourceManager.GetDrawable(this.Resources, img);
                Android.Graphics.Drawables.Drawable[] drawables = Control.GetCompoundDrawables();
                Control.SetCompoundDrawablesWithIntrinsicBounds(drawables[0], drawables[1], icon, drawables[3]);
            }
            if (e.PropertyName == XEntry.BackgroundSourceProperty.PropertyName)
            {
                // A null source gives ID 0, which clears the background.
                string img = element.BackgroundSource;
                img = img?.Replace(".png", "");
                int resID = img == null ? 0 : Context.Resources.GetIdentifier(img, "drawable", Context.PackageName);
                Control.SetBackgroundResource(resID);
            }
        }
    }
}

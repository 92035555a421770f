/*
 * Android renderer for XPicker. At creation it sets gravity, icon spacing, a small font, the
 * standard colour and 20 pixels of padding on each side. When the renderer attaches, any
 * background, left or right icon, placeholder, hint colour or padding that the element sets
 * replaces these. Only the "Renderer" change is handled, so values changed after that are not
 * applied.
 */
using System;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Widget;
using Android.Content;
using VELTEZA.Droid;
using Android.Graphics;
[assembly: ExportRenderer(typeof(VELTEZA.XPicker), typeof(XPickerRendrer))]
namespace VELTEZA.Droid
{
    public class XPickerRendrer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);

            XPicker element = (XPicker)Element;
            //left padding
            int left = 20;
            //right padding
            int right = 20;
            //top padding
            int top = 20;
            //bottom paddiing
            int bottom = 20;
            
            //gravity
            Control.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
            //Compound Drawable Padding
            Control.CompoundDrawablePadding = 32;
            //Font Size
            Control.TextSize = (float)Device.GetNamedSize(NamedSize.Small, typeof(Label));

            // Setting the colour right after replaces this drawable as the background, so the
            // colour shows until a BackgroundSource is applied.
            Control.SetBackgroundResource(Resource.Drawable.input_login_pink);
            // Background Color
            Control.SetBackgroundColor(Android.Graphics.Color.ParseColor(Colors.DashBlue));
            // SetPadding takes raw pixels, so the 20 is not scaled for screen density.
            Control.SetPadding(left, top, right, bottom);
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            //left padding
            int left = 20;
            //right padding
            int right = 20;
            //top padding
            int top = 20;
            //bottom paddiing
            int bottom = 20;
            //element
            XPicker element = (XPicker)Element; 
            // Each value is applied only if set. A padding of 0 keeps the default of 20.
            if (e.PropertyName == "Renderer")
            {
                if (element.BackgroundSource != null)
                {
                    string img = element.BackgroundSource;
                    img = img.Replace(".png", "");
                    int resID = Context.Resources.GetIdentifier(img, "drawable", Context.PackageName);
                    Control.SetBackgroundResource(resID);
                }
                if (element.LeftIconSource != null)
                {
                    string img = element.LeftIconSource;
                    // The icon name goes to ResourceManager as given, without the ".png" removal
                    // used for the background.
                    Android.Graphics.Drawables.Drawable icon = ResourceManager.GetDrawable(this.Resources, img);
                    Android.Graphics.Drawables.Drawable[] drawables = Control.GetCompoundDrawables();
                    Control.SetCompoundDrawablesWithIntrinsicBounds(icon, drawables[1], drawables[2], drawables[3]);

                }
                if (element.RightIconSource != null)
                {
                    string img = element.RightIconSource;
                    Android.Graphics.Drawables.Drawable icon = ResourceManager.GetDrawable(this.Resources, img);
                    Android.Graphics.Drawables.Drawable[] drawables = Control.GetCompoundDrawables();
                    Control.SetCompoundDrawablesWithIntrinsicBounds(drawables[0], drawables[1], icon, drawables[3]);
                }
                if (element.Placeholder != null)
                {
                    Control.Hint = element.Placeholder;
                }
                // Each step sets all four sides from the running values. With LeftPad 8 and TopPad
                // 5, the final padding is 8, 5, 20 and 20 for left, top, right and bottom.
                if (element.LeftPad != 0)
                {
                    left = element.LeftPad;
                    Control.SetPadding(left, top, right, bottom);
                }
                if (element.RightPad != 0)
                {
                    right = element.RightPad;
                    Control.SetPadding(left, top, right, bottom);
                }
                if (element.TopPad != 0)
                {
                    top = element.TopPad;
                    Control.SetPadding(left, top, right, bottom);
                }
                if (element.BottomPad != 0)
                {
                    bottom = element.BottomPad;
                    Control.SetPadding(left, top, right, bottom);
                }
                if (element.PlaceholderTextColor!=null)
                {
                    // ParseColor accepts "#RRGGBB", "#AARRGGBB" or a colour name. Any other string
                    // throws.
                    Control.SetHintTextColor(Android.Graphics.Color.ParseColor(element.PlaceholderTextColor));
                }
            }
        }
    }
}

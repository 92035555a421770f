/*
 * Extends the standard picker with bindable properties for a placeholder and its colour, a
 * background image, left and right icons, and four paddings. Each property has a CLR wrapper that
 * only gets and sets it, so the control stores the values and draws nothing itself. All are
 * TwoWay, so a bound source is updated when a value changes on the control.
 */
using Xamarin.Forms;

namespace VELTEZA
{
    /// <summary>
    /// Picker with a placeholder, icons at both sides, a background image and paddings; the Android renderer applies them.
    /// </summary>
    public class XPicker : Picker
    {
        public static readonly BindableProperty PlaceholderProperty =
           BindableProperty.Create("Placeholder", typeof(string), typeof(XPicker), null, BindingMode.TwoWay);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>
        /// Typed as string rather than Color, so the text is stored as given and no colour
        /// conversion happens here.
        /// </summary>
        public static readonly BindableProperty PlaceholderTextColorProperty =
           BindableProperty.Create("PlaceholderTextColor", typeof(string), typeof(XPicker), null, BindingMode.TwoWay);

        public string PlaceholderTextColor
        {
            get { return (string)GetValue(PlaceholderTextColorProperty); }
            set { SetValue(PlaceholderTextColorProperty, value); }
        }

        public static readonly BindableProperty BackgroundSourceProperty =
           BindableProperty.Create("BackgroundSource", typeof(string), typeof(XPicker), null, BindingMode.TwoWay);

        public string BackgroundSource
        {
            get { return (string)GetValue(BackgroundSourceProperty); }
            set { SetValue(BackgroundSourceProperty, value); }
        }

        public static readonly BindableProperty LeftIconSourceProperty =
           BindableProperty.Create("LeftIconSource", typeof(string), typeof(XPicker), null, BindingMode.TwoWay);

        public string LeftIconSource
        {
            get { return (string)GetValue(LeftIconSourceProperty); }
            set { SetValue(LeftIconSourceProperty, value); }
        }

        public static readonly BindableProperty RightIconSourceProperty =
           BindableProperty.Create("RightIconSource", typeof(string), typeof(XPicker), null, BindingMode.TwoWay);

        public string RightIconSource
        {
            get { return (string)GetValue(RightIconSourceProperty); }
            set { SetValue(RightIconSourceProperty, value); }
        }

        /// <summary>
        /// Paddings are whole numbers with a default of 0, and any value, negative included, is
        /// stored as given.
        /// </summary>
        public static readonly BindableProperty LeftPadProperty =
           BindableProperty.Create("LeftPad", typeof(int), typeof(XPicker), 0, BindingMode.TwoWay);

        public int LeftPad
        {
            // The (int) cast unboxes the stored object; the default of 0 given to Create means the
            // cast never sees null.
            get { return (int)GetValue(LeftPadProperty); }
            set { SetValue(LeftPadProperty, value); }
        }

        /// <summary>
        /// Each side is a separate property, so changing one raises a change notification for that
        /// property alone.
        /// </summary>
        public static readonly BindableProperty RightPadProperty =
           BindableProperty.Create("RightPad", typeof(int), typeof(XPicker), 0, BindingMode.TwoWay);

        public int RightPad
        {
            get { return (int)GetValue(RightPadProperty); }
            set { SetValue(RightPadProperty, value); }
        }

        public static readonly BindableProperty TopPadProperty =
           BindableProperty.Create("TopPad", typeof(int), typeof(XPicker), 0, BindingMode.TwoWay);

        public int TopPad
        {
            get { return (int)GetValue(TopPadProperty); }
            set { SetValue(TopPadProperty, value); }
        }

        public static readonly BindableProperty BottomPadProperty =
           BindableProperty.Create("BottomPad", typeof(int), typeof(XPicker), 0, BindingMode.TwoWay);

        public int BottomPad
        {
            get { return (int)GetValue(BottomPadProperty); }
            set { SetValue(BottomPadProperty, value); }
        }
    }
}

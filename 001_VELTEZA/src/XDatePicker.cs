/*
 * Adds a background source and a right icon source to the standard date picker as bindable string
 * properties. The class only stores them, with null as the default.
 */
using Xamarin.Forms;

namespace VELTEZA
{
    /// <summary>
    /// Date picker with a background image and a right icon, named as in XEntry.
    /// </summary>
    public class XDatePicker : DatePicker
    {
        /// <summary>
        /// Because the mode is TwoWay, a change made to the property on the control also flows back
        /// to a bound source.
        /// </summary>
        public static readonly BindableProperty BackgroundSourceProperty =
           BindableProperty.Create("BackgroundSource", typeof(string), typeof(XDatePicker), null, BindingMode.TwoWay);

        public string BackgroundSource
        {
            get { return (string)GetValue(BackgroundSourceProperty); }
            set { SetValue(BackgroundSourceProperty, value); }
        }

        public static readonly BindableProperty RightIconSourceProperty =
           BindableProperty.Create("RightIconSource", typeof(string), typeof(XDatePicker), null, BindingMode.TwoWay);

        public string RightIconSource
        {
            get { return (string)GetValue(RightIconSourceProperty); }
            set { SetValue(RightIconSourceProperty, value); }
        }
    }
}

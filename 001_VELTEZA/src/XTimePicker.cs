/*
 * A TimePicker that adds a two-way bindable string RightIconSource, stored through GetValue and
 * SetValue, with a default of null.
 */
using Xamarin.Forms;
namespace VELTEZA
{
    public class XTimePicker : TimePicker
    {
        public static readonly BindableProperty RightIconSourceProperty =
        BindableProperty.Create("RightIconSource", typeof(string), typeof(XPicker), null, BindingMode.TwoWay);

        public string RightIconSource
        {
            get { return (string)GetValue(RightIconSourceProperty); }
            set { SetValue(RightIconSourceProperty, value); }
        }
    }
}

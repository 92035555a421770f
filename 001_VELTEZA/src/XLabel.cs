using Xamarin.Forms;

namespace VELTEZA
{
    //Label which can show an icon on its left side
    public class XLabel: Label
    {
        /// <summary>
        /// Icon source string, null by default; binds two-way unless the binding says otherwise.
        /// </summary>
        public static readonly BindableProperty LeftIconSourceProperty =
        BindableProperty.Create("LeftIconSource", typeof(string), typeof(XPicker), null, BindingMode.TwoWay);

        public string LeftIconSource
        {
            get { return (string)GetValue(LeftIconSourceProperty); }
            set { SetValue(LeftIconSourceProperty, value); }
        }
    }
}

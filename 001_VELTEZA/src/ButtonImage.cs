using Xamarin.Forms;

namespace VELTEZA
{
    /// <summary>
    /// Button drawn with a background image (a drawable name).
    /// </summary>
    public class ButtonImage : Button
    {
        public static readonly BindableProperty BackgroundSourceProperty =
           BindableProperty.Create("BackgroundSource", typeof(string), typeof(ButtonImage), null, BindingMode.TwoWay);

        public string BackgroundSource
        {
            get { return (string)GetValue(BackgroundSourceProperty); }
            set { SetValue(BackgroundSourceProperty, value); }
        }
    }
}

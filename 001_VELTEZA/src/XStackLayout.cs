/*
 * A StackLayout that adds a two-way bindable string BackgroundSource, registered under the name
 * Backgroundsource, with a default of null.
 */
using Xamarin.Forms;
namespace VELTEZA
{
    public class XStackLayout : StackLayout
    {
    public static readonly
        BindableProperty BackgroundSourceProperty = BindableProperty.Create("Backgroundsource", typeof(string),
        typeof(XStackLayout), null, BindingMode.TwoWay);

        public string BackgroundSource
        {
            get { return (string)GetValue(BackgroundSourceProperty); }
            set { SetValue(BackgroundSourceProperty, value); }
        }
    }
}

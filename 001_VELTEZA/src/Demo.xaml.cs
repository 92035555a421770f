/*
 * A page that, after building its XAML, enlarges four labels to the Large named font size when the
 * app runs on a tablet.
 */
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class Demo : ContentPage
    {
        public Demo()
        {
            InitializeComponent();
            SetUserInterface();
        }

        private void SetUserInterface()
        {
            // On phones and other idioms the labels keep the sizes set in XAML.
            if(Device.Idiom == TargetIdiom.Tablet)
            {
                lblCaN.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblCaNumber.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbln.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblName.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }
    }
}

/*
 * Row cell for a bill-payment list. Its constructor loads the XAML and, on tablets only, sets the
 * four labels to the medium named font size so they read larger than on phones.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class BillPaymentItems : ViewCell
    {
        public BillPaymentItems()
        {
            InitializeComponent();
            SetUserInterface();
        }

        private void SetUserInterface()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblCaN.FontSize = Device.GetNamedSize(NamedSize.Medium,typeof(Label));
                lblCaNumber.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lbln.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblName.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }
    }
}

/*
 * List cell that loads its XAML layout and then, on tablets only, enlarges the title label to the
 * platform's Large named font size.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class BillPaymentMenuView : ViewCell
    {
        public BillPaymentMenuView()
        {
            InitializeComponent();
            SetUserInterface();
        }

        private void SetUserInterface()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblTitle.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }
    }
}

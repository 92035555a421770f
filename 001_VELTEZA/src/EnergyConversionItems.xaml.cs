/*
 * Row cell for the energy-tips list that loads its XAML and, on tablets, sets the title label to
 * the medium named font size.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class EnergyConversionItems : ViewCell
    {
        public EnergyConversionItems()
        {
            InitializeComponent();
            SetUserInterface();
        }
        private void SetUserInterface()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblTitle.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }

        }
    }
}

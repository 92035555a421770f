/*
 * Displays the email contact row; a tap anywhere on lytEmail asks the platform to open a mailto
 * URI for the customer-care address. On tablets, SetUserInterface gives the two labels larger
 * named font sizes.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmailUSView : ContentView
    {
        public EmailUSView()
        {
            InitializeComponent();
            SetUserInterface();
            var tapEmail = new TapGestureRecognizer();
            lytEmail.GestureRecognizers.Add(tapEmail);
            tapEmail.Tapped += (d, e) =>
            {
                string email = "customercare@powerutility.example";
                // Device.OpenUri hands the mailto link to whatever mail handler the device has
                // registered.
                Device.OpenUri(new Uri("mailto:" + email));
            };
        }

        void SetUserInterface()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblEmail.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblEmailID.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
        }
    }
}

/*
 * Shows the website row and, on a tap anywhere on lytWebsite, opens the site through the device.
 * The port-81 address is used when Lang is "hi", and the default address otherwise. On tablets,
 * the two labels get larger named font sizes.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VisitWebsiteView : ContentView
    {
        public VisitWebsiteView()
        {
            InitializeComponent();
            SetUserInterface();
            var tapWebsite = new TapGestureRecognizer();
            lytWebsite.GestureRecognizers.Add(tapWebsite);
            tapWebsite.Tapped += (d, e) =>
            {
                // Lang is read on each tap, so a language change made after construction takes
                // effect here.
                if (DashboardPage.Lang == "hi")
                {
                    Device.OpenUri(new Uri("http://powerutility.example:81/"));
                }
                else
                {
                    Device.OpenUri(new Uri("http://powerutility.example"));
                }
            };
        }

        void SetUserInterface()
        {
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblWebsite.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblWeb.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
        }
    }
}

/*
 * Shows a contact page whose buttons open social-media pages outside the app. The constructor
 * hides the navigation bar, clears Strings.BackPage and then adjusts the UI. On iOS the toolbar's
 * back image is rewired to pop the detail page's navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
	public partial class ContactUsPage 
    {
		public ContactUsPage ()
		{
			InitializeComponent ();
            NavigationPage.SetHasNavigationBar(this, false);
            // Cleared both on entry and after an iOS back tap.
            Strings.BackPage = "";

            SetUserInterface();
        }

        void SetUserInterface()
        {
            // Only iOS shows the toolbar back image. Clear before Add leaves this page's handler
            // as the only one on that image and drops any handler added earlier.
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer backLoadTap = new TapGestureRecognizer();
                backLoadTap.Tapped += (d, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backLoadTap);
            }
            // Tablets get the Medium named label size for these four labels, and phones keep the
            // sizes set in XAML.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblFoll.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblTwitter.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblFacebook.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblYoutube.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }

        private void BtnFaceBook_Clicked(object sender, EventArgs e)
        {
            // Device.OpenUri hands the address to the platform, which opens it outside the app.
            Device.OpenUri(new Uri("https://web.facebook.com/ExamplePowerCo"));
        }

        private void BtnYoutube_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID"));
        }

        private void BtnTwitter_Clicked(object sender, EventArgs e)
        {
            Device.OpenUri(new Uri("https://mobile.twitter.com/ExamplePowerCo"));
        }

        void PopPage()
        {
            // If the detail page is not a NavigationPage, nothing is popped. Any exception is
            // swallowed, so a failed back tap simply does nothing.
            try
            {
                var navigationPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (navigationPage != null)
                {
                    navigationPage.PopAsync();
                }
            }
            catch (Exception ex)
            {

            }
        }

        void NavigateDetailPage(Page page)
        {
            MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
        }
    }
}

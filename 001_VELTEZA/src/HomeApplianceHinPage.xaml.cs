/*
 * Shows a page without a navigation bar and makes the shared toolbar back image pop this page on
 * iOS. On tablets it enlarges six labels. A back tap pops the top page of the detail
 * NavigationPage of MasterDetails.masterDetailInstatnce and then sets Strings.BackPage to an empty
 * string. The constructor sets the same value before wiring the back image.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class HomeApplianceHinPage : ContentPage
    {
        public HomeApplianceHinPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            Strings.BackPage = "";
            SetHasUserInterface();
        }

        private void PopPage()
        {
            try
            {
                // The as cast gives null when the detail is some other page type, and the pop is
                // then skipped.
                NavigationPage navigationPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (navigationPage != null)
                {
                    navigationPage.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }

        private void SetHasUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var backTapGestureRecognizer = new TapGestureRecognizer();
                backTapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                // Only one tap handler stays on the shared back image, so a tap pops a single page
                // rather than running handlers added by earlier pages.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backTapGestureRecognizer);
            }
            // Tablets get the Large named font size on all six labels.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblHomew.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl1.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl2.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl3.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl4.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl5.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }
    }
}

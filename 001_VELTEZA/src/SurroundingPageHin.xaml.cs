/*
 * Presents a page without a navigation bar whose shared back image pops the page on iOS. The page
 * to pop is found through the detail NavigationPage of MasterDetails.masterDetailInstatnce.
 * Strings.BackPage is set to an empty string at construction and again after each tap. On tablets
 * only four labels are enlarged, fewer than on the sibling pages.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class SurroundingPageHin : ContentPage
    {
        public SurroundingPageHin()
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
                // A detail of any other type makes the cast null, so the tap does nothing.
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
                // Clearing first replaces any handler that another page left on the shared image.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backTapGestureRecognizer);
            }
            // Tablets get the heading and three numbered labels at the Large size.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblSurrndngs.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl1.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl2.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl3.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }
    }
}

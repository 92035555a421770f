/*
 * Builds a content page with its navigation bar hidden and, on iOS, turns the back image held by
 * the shared ToolbarView into a back button. A tap pops the current page off the NavigationPage
 * that MasterDetails.masterDetailInstatnce shows as its detail. Strings.BackPage is shared state;
 * it is set to an empty string both when the page is built and after each back tap.
 * InitializeComponent must run before SetHasUserInterface, which reads the labels it creates.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class ComputerLaptopHinTips : ContentPage
    {
        public ComputerLaptopHinTips()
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
                // If the detail is not a NavigationPage, the as cast gives null and nothing is
                // popped.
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
                // Clearing first leaves this page's handler as the only one on the shared image,
                // so handlers added by other pages do not also fire.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backTapGestureRecognizer);
            }

            // On tablets, the heading label and the five numbered labels switch to the Large named
            // size.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblcomp.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl1.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl2.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl3.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl4.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lbl5.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
        }
    }
}

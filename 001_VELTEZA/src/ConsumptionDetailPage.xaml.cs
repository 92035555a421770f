/*
 * Shows one consumption entry by making the item passed in the page's binding context. On Android
 * it points the shared toolbar's back image at PopPage, which pops this page off the detail
 * navigation stack.
 */
using System;

using Xamarin.Forms;

namespace VELTEZA
{
    public partial class ConsumptionDetailPage : ContentPage
    {
        public ConsumptionDetailPage(ClsConsumptionNew item)
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            SetUserInterface();
            BindingContext = item;
        }

        void PopPage()
        {
            try
            {
                if (MasterDetails.masterDetailInstatnce.Detail is NavigationPage)
                {
                    ((NavigationPage)MasterDetails.masterDetailInstatnce.Detail).PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.Android)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                };
                // Clearing first leaves only this page's handler, so one tap does not also run the
                // handlers that earlier pages added to the same image.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }
    }
}

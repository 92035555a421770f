/*
 * Shows the alerts for one CA number and meter. The constructor wraps both values in a
 * ClsAlertsRequest, sets up the iOS back button, and then hands the request to the view model's
 * GetDataCommand to load the list.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class SmartPrepaidAlertPage : ContentPage
    {
        public SmartPrepaidAlertPage(string ca, string mNumber)
        {
            InitializeComponent();
            ClsAlertsRequest alerts = new ClsAlertsRequest();
            alerts.CaNumber = ca;
            alerts.MeterNumber = mNumber;
            SetUserInterface();
            // The command runs only after the toolbar is configured, so the back tap is already
            // wired while data loads.
            viewModel.GetDataCommand.Execute(alerts);
        }
        private void SetUserInterface()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            if (Device.RuntimePlatform == "iOS")
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                // Clearing first stops handlers from earlier pages stacking on the shared back
                // image.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }
        private void PopPage()
        {
            try
            {
                NavigationPage mainPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (mainPage != null)
                {
                    mainPage.PopAsync();
                }
            }
            catch (System.Exception ex)
            {
            }
        }
        /// <summary>
        /// Resetting the selection removes the highlight, so tapping the same alert again raises
        /// ItemTapped again.
        /// </summary>
        void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            lstAlerts.SelectedItem = null;
        }
    }
    /// <summary>
    /// Holds a title and a description, both plain strings.
    /// </summary>
    public class ClsSmartPrepaidAlerts
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }

}

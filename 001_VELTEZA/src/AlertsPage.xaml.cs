/*
 * Shows the alerts stored in the local SQLite table ClsAlerts, marks an alert as read and opens it
 * in a popup when it is tapped, and clears the whole table after a yes/no prompt. Text is Hindi
 * when DashboardPage.Lang is "hi" and English otherwise. The constructor opens the connection
 * before it counts and loads rows, and every handler reuses that one connection.
 */
using Rg.Plugins.Popup.Extensions;
using SQLite;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class AlertsPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor. GetAlertCount, the tap handler and the delete handler all
        /// use it and need it assigned first.
        /// </summary>
        SQLiteConnection dbcon;

        public AlertsPage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            SetUserInterface();
            Strings.BackPage = "";
            if (DashboardPage.Lang == "hi")
            {
                lytHeader.TitleName = "चेतावनी";
            }
            else
            {
                lytHeader.TitleName = "ALERTS";
            }
            // This must run before GetAlertCount, which queries through dbcon and would hit a null
            // connection otherwise.
            dbcon = DependencyService.Get<ISQLite>().GetConnection();
            // The delete button is shown only when at least one alert row exists. With zero rows
            // there is nothing to clear.
            if (GetAlertCount() == 0)
            {
                btnDelete.IsVisible = false;
            }
            else
            {
                btnDelete.IsVisible = true;
            }
            var query = dbcon.Query<ClsAlerts>("select * from ClsAlerts");
            lstAlerts.ItemsSource = query;
        }

        private int GetAlertCount()
        {
            // Counts by loading every row and taking the length of the resulting list.
            return dbcon.Query<ClsAlerts>("select * from ClsAlerts").Count;
        }
        private void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (d, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                // ToolbarView.Current is shared, so its old tap handlers are removed first.
                // Otherwise a handler added by an earlier page would still fire alongside this
                // one.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }

        private void PopPage()
        {
            try
            {
                var navPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (navPage != null)
                {
                    navPage.PopAsync();
                }
            }
            catch (Exception e)
            {
            }
        }
        private void lstAlert_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var OBJ = (ClsAlerts)lstAlerts.SelectedItem;
            // The row is changed in memory and then written back with Update, so the read flag
            // persists. SetCount runs only after the save.
            OBJ.ReadFlag = true;
            dbcon.Update(OBJ);
            ToolbarView.Current.SetCount();
            Navigation.PushPopupAsync(new AlertPopUp(OBJ));
            // Clearing the selection lets the same row be tapped again.
            lstAlerts.SelectedItem = null;
        }

        private async void Delete_Clicked(object sender, EventArgs e)
        {
            if (DashboardPage.Lang == "hi")
            {
                var answer = await DisplayAlert("चेतावनी", "क्या आप अलर्ट साफ़ करना चाहते हैं।", "हाँ", "नहीं");

                if (answer == true)
                {
                    // Deletes every row, then hides the button and empties the list so the screen
                    // matches the now-empty table.
                    dbcon.DeleteAll<ClsAlerts>();
                    btnDelete.IsVisible = false;
                    lstAlerts.ItemsSource = null;
                    ToolbarView.Current.SetCount();
                }
            }
            else
            {
                var answer = await DisplayAlert("Alert!", "Do You Want To Clear Alerts", "Yes", "No");

                if (answer == true)
                {
                    // Same clean-up as the Hindi branch; only the prompt text differs.
                    dbcon.DeleteAll<ClsAlerts>();
                    btnDelete.IsVisible = false;
                    lstAlerts.ItemsSource = null;
                    ToolbarView.Current.SetCount();
                }
            }
        }
    }
}

using System;
using SQLite;
using Xamarin.Forms;

namespace VELTEZA
{
    /// <summary>
    /// The bar at the top of a page: back image, app name and the unread-alerts count. Each page
    /// hosts its own; the newest one is Current, so the page that creates it can set its back image.
    /// </summary>
    public class ToolbarView : ContentView
    {
        public static ToolbarView Current;
        public Image _backImage;
        Label lblCount;

        public ToolbarView()
        {
            Current = this;
            _backImage = new Image { Source = "back.png", IsVisible = false, WidthRequest = 30 };
            lblCount = new Label { IsVisible = false, TextColor = Color.White, BackgroundColor = Color.Red };
            var imgAlerts = new Image { Source = "notification.png", WidthRequest = 30 };
            var tapAlerts = new TapGestureRecognizer();
            tapAlerts.Tapped += (sender, e) => MasterDetails.masterDetailInstatnce?.SetAlertPage();
            imgAlerts.GestureRecognizers.Add(tapAlerts);
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { _backImage, new Label { Text = "IXVERAConnect", HorizontalOptions = LayoutOptions.FillAndExpand }, imgAlerts, lblCount }
            };
            SetCount();
        }

        public Label GetCountLabel()
        {
            return lblCount;
        }

        /// <summary>
        /// Shows the number of unread alerts, or nothing when all are read.
        /// </summary>
        public void SetCount()
        {
            try
            {
                SQLiteConnection dbcon = DependencyService.Get<ISQLite>().GetConnection();
                int count = dbcon.Table<ClsAlerts>().Count(a => !a.ReadFlag);
                lblCount.Text = count.ToString();
                lblCount.IsVisible = count > 0;
            }
            catch (Exception)
            {
                lblCount.IsVisible = false;
            }
        }
    }
}

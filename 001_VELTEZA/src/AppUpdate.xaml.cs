/*
 * Shows an update prompt with a message, copies the first stored CADetails number to the clipboard
 * on open, and asks for confirmation before passing the platform's store URL to
 * IVersionAndRateApp. The constructor keeps both platforms' URLs and alert texts in fields. The
 * click handler then picks the pair that matches Device.OS.
 */
using System;
using System.Linq;
using SQLite;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net.Http;
namespace VELTEZA
{
    public partial class AppUpdate : ContentPage
    {
        public string _andURL = "";
        public string _iOSURL = "";
        public string _iOSAlert = "";
        public string _andAlert = "";
        private SQLiteConnection dbconn;

        public AppUpdate(string Msg, string CAMsg, string AndUrl, string iOSUrl, string iosAlert, string AndAlert)
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            _andURL = AndUrl;
            _iOSURL = iOSUrl;
            _andAlert = AndAlert;
            _iOSAlert = iosAlert;
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            lblMessage.TextColor = Color.Black;
            lblMessage.Text = Msg;
            lblCopyCA.Text = CAMsg;
            // Only the first row of the CADetails table is used; with an empty table the entry
            // stays blank and nothing is copied.
            var caTable = dbconn.Table<CADetails>();
            if (caTable.Count() > 0)
            {
                entryCANumber.Text = caTable.FirstOrDefault().CANumber;
                CopyToClipboard();
            }
        }
        async void CopyToClipboard()
        {
            Plugin.Clipboard.CrossClipboard.Current.SetText(entryCANumber.Text);
        }

        async void btnDownload_Clicked(object sender, EventArgs e)
        {
            // On platforms other than Android and iOS, both branches are skipped and the button
            // does nothing.
            if (Device.OS == TargetPlatform.Android)
            {
                var x = await DisplayAlert("Alert!", _andAlert, "Yes", "No");
                if (x)
                {
                    DependencyService.Get<IVersionAndRateApp>().UpgradeApp(_andURL);
                }
            }

            else if (Device.OS == TargetPlatform.iOS)
            {
                var x = await DisplayAlert("Alert!", _iOSAlert, "Yes", "No");
                if (x)
                {
                    DependencyService.Get<IVersionAndRateApp>().UpgradeApp(_iOSURL);
                }
            }
        }
    }
}

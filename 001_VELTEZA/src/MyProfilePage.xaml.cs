/*
 * Fetches the current customer's profile from a web service and shows the name, email and mobile
 * number, with an edit button that opens EditProfilePage. The constructor opens the SQLite
 * connection and starts the fetch without awaiting it. The fetch checks connectivity first. Only
 * when online does it show a loading dialog, call WebServices.getCustomerDetail with the stored CA
 * number, split the '~'-separated reply into cprofileOBJ and fill the labels. When offline, the
 * user may open settings, or else the page is popped.
 */
using Acr.UserDialogs;
using Plugin.Connectivity;
using SQLite;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class MyProfilePage : ContentPage
    {
        SQLiteConnection dbconn;
        ClsCustomerProfile profileOBJ = new ClsCustomerProfile();
        /// <summary>
        /// Filled in place by GettingCustomerProfile and passed as-is to EditProfilePage. An edit
        /// opened before the fetch ends therefore receives an object with unset fields.
        /// </summary>
        ClsCustomerDetail cprofileOBJ = new ClsCustomerDetail();

        public MyProfilePage()
        {
            InitializeComponent();
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            NavigationPage.SetHasNavigationBar(this, false);
            SetHasUserInterface();
            // GettingCustomerProfile is async void, so the constructor returns before the reply
            // arrives and the labels are set later.
            GettingCustomerProfile();
        }

        private void SetHasUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                // iOS gets a fixed height of 30. On a tablet, the idiom block below overrides it
                // to 50.
                edtProfile.HeightRequest = 30;
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (d, e) =>
                {
                    PopPage();
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblFirstLastName.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblEmail.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblMobNo.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
                edtProfile.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                // The width is a quarter of App.width minus 20; for an App.width of 800 that gives
                // 180.
                edtProfile.WidthRequest = (App.width / 4) - 20;
                edtProfile.HeightRequest = 50;
            }
        }

        private void BtnEdit_Clicked(object sender, EventArgs e)
        {
            var currentpage = MasterDetails.masterDetailInstatnce.Detail;
            Navigation.PushAsync(new EditProfilePage(cprofileOBJ));
            Strings.BackPage = "";
        }

        /// <summary>
        /// Returns true only when a connection exists. When offline, it asks whether to open
        /// settings: "open" calls OpenInternetSetting and "no" pops the page, and both return false
        /// so the caller stops. Any exception also yields false.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> NetworkValidation()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        var answer = await UserDialogs.Instance.ConfirmAsync("कृपया इंटरनेट सक्षम करें।", "चेतावनी", "सेटिंग खोलें", "नहीं");
                        if (answer == true)
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                        {
                            PopPage();
                            return false;
                        }
                    }
                    else
                    {
                        var answer = await UserDialogs.Instance.ConfirmAsync("Please Enable Internet", "Alert!", "Open Setting", "No");
                        if (answer == true)
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                        {
                            PopPage();
                            return false;
                        }
                    }
                }
                else
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        private async void GettingCustomerProfile()
        {
            // Read before the network check. Convert.ToInt64 below turns it into the number passed
            // to the service.
            string CA = DependencyService.Get<IPreferences>().GetCANumber();

            // Returns before the loading dialog is shown, so the offline path never needs
            // HideLoading.
            if (!await NetworkValidation())
                return;

            if (DashboardPage.Lang == "hi")
            {
                UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
            }
            // The loading dialog is hidden on the null branch, after a successful parse, and for a
            // reply with fewer than five fields.
            var result = await WebServices.getCustomerDetail(Convert.ToInt64(CA));
            if (result != null)
            {
                // The reply is split on '~' and each field is trimmed; at least five fields are
                // needed. A reply "m~e~f~x~l" gives MobileNo "m", EmailAddress "e", FirstName "f",
                // MiddleName "x" and LastName "l", and any fields after the fifth are ignored. A
                // shorter reply leaves cprofileOBJ unchanged and shows no message.
                string[] profile = result.Split('~');
                if (profile.Length > 4)
                {
                    cprofileOBJ.MobileNo = profile[0].Trim();
                    cprofileOBJ.EmailAddress = profile[1].Trim();
                    cprofileOBJ.FirstName = profile[2].Trim();
                    cprofileOBJ.MiddleName = profile[3].Trim();
                    cprofileOBJ.LastName = profile[4].Trim();

                    SetValueLables(cprofileOBJ);
                    UserDialogs.Instance.HideLoading();
                }
                else
                {
                    UserDialogs.Instance.HideLoading();
                }
            }
            else
            {
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "वर्तमान में प्रोफ़ाइल उपलब्ध नहीं है", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Currently Profile Not Available", "OK");
                }
            }
        }

        private void SetValueLables(ClsCustomerDetail profileOBJ)
        {
            lblMobNo.Text = profileOBJ.MobileNo;
            // MiddleName is stored but not shown. The label joins the first and last names with
            // one space.
            lblFirstLastName.Text = profileOBJ.FirstName + " " + profileOBJ.LastName;
            lblEmail.Text = profileOBJ.EmailAddress;
        }

        void NavigateDetailPage(Page page)
        {
            // Pushes onto the detail's navigation stack when the detail is a NavigationPage.
            // Otherwise it replaces the detail with a new NavigationPage rooted at page.
            var navPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (navPage != null)
            {
                navPage.PushAsync(page);
            }
            else
                MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
        }

        private void PopPage()
        {
            try
            {
                // Pops only from a NavigationPage detail; other detail types are left alone and
                // exceptions are ignored.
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
    }
}

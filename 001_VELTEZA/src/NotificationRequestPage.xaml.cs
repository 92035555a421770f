/*
 * Lets the user look up a notification by number and shows its type, subtype and status in a
 * result grid. The search handler first awaits validation, which rejects an empty number and, when
 * offline, offers to open the device's internet settings. Only a true result lets the web call go
 * ahead. Every dialog is shown in Hindi when the shared DashboardPage.Lang is "hi" and in English
 * otherwise. Input is capped at twelve characters, and on iOS the shared toolbar back image is
 * rewired to pop this page from the master-detail Detail stack.
 */
using System;
using System.Threading.Tasks;

using Acr.UserDialogs;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace VELTEZA
{
    public partial class NotificationRequestPage : ContentPage
    {
        public NotificationRequestPage()
        {
            InitializeComponent();

            // The standard bar is hidden, so on iOS the only back control is the shared
            // ToolbarView back image set up below.
            NavigationPage.SetHasNavigationBar(this, false);

            SetUserInterface();
        }

        private void SetUserInterface()
        {
            if(Device.OS==TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;

                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                // Clearing first removes any tap handler another page left on the shared back
                // image, so a tap runs only this page's handler.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }

            // Tablets get larger fonts: the heading uses Large, and the entry, captions and values
            // use Medium.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblNotifnum.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                edtNotifNumber.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblNum.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblNumber.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblStatusText.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblStatus.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblTypeText.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblType.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblSybTypeText.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblSubType.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }

        async void BtnSearch_Clicked(object sender, EventArgs e)
        {
            try
            {
                // validation has already shown its own alert, so a false result just ends the
                // handler.
                var isValid = await validation();
                if (!isValid)
                    return;
                
                if(DashboardPage.Lang=="hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }

                var result = await WebServices.GetNotificationStatus(edtNotifNumber.Text);
                // The spinner is hidden before parsing; the catch hides it again for the case
                // where the web call itself throws.
                UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrEmpty(result))
                {
                    // The reply is '#'-separated: "Valid", type, subtype, status. With fewer than
                    // four fields the indexing throws, the catch below shows the error, and the
                    // result grid is left as it was.
                    var splitArray = result.Split('#');
                    // A first field other than "Valid" leaves the grid unchanged and shows no
                    // message.
                    if (splitArray[0].Equals("Valid"))
                    {
                        string notificationType = splitArray[1];
                        string notificationSubType = splitArray[2];
                        // Empty type or subtype fields show "NA"; for example "Valid##X#Pending"
                        // shows NA as the type, X as the subtype and Pending as the status.
                        if (!string.IsNullOrEmpty(notificationType))
                        {
                            lblType.Text = splitArray[1];
                        }
                        else
                        {
                            lblType.Text = "NA";
                        }
                        if (!string.IsNullOrEmpty(notificationSubType))
                        {
                            lblSubType.Text = splitArray[2];
                        }
                        else
                        {
                            lblSubType.Text = "NA";
                        }

                        // Status has no NA fallback, and the number shown is the entry's text at
                        // the time the reply arrives.
                        lblStatus.Text = splitArray[3];
                        lblNumber.Text = edtNotifNumber.Text;
                        gridResult.IsVisible = true;
                    }
                }
                else
                {
                    // A null or empty reply gets the same generic alert as an exception.
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", "कुछ गलत हो गया। कृपया पुन: प्रयास करें।", "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", "Something Went Wrong \nPlease try again.", "OK");
                    }
                    return;
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "कुछ गलत हो गया। कृपया पुन: प्रयास करें।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Something Went Wrong \nPlease try again.", "OK");
                }
            }
        }

        /// <summary>
        /// Checks the empty number first and connectivity second, and returns true only when both
        /// pass.
        /// </summary>
        async Task<bool> validation()
        {
            if (string.IsNullOrEmpty(edtNotifNumber.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया नोटिफिकेशन संख्या दर्ज करें", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter notification number", "OK");
                }
                return false;
            }

			if (!(CrossConnectivity.Current.IsConnected))
			{
				if (DashboardPage.Lang == "hi")
				{
					// Both answers return false. Choosing the settings button also opens the
					// device's internet settings through the platform IPreferences service, and
					// the user must tap search again afterwards.
					if (await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं"))
					{
						DependencyService.Get<IPreferences>().OpenInternetSetting();
						return false;
					}
					return false;
				}
				else
				{
					if (await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No"))
					{
						DependencyService.Get<IPreferences>().OpenInternetSetting();
						return false;
					}
					return false;
				}
			}
            return true;
        }

        /// <summary>
        /// Rejects any edit that makes the text longer than 12 characters; for example, typing a
        /// 13th character restores the earlier 12-character text, and a null old value becomes
        /// empty.
        /// </summary>
        void EdtNotification_TextChanged(object sender, TextChangedEventArgs e)
        {
            const int NOTIFICATION_LENGTH = 12;
            if (edtNotifNumber.Text.Length > NOTIFICATION_LENGTH)
            {
                // Setting Text raises this handler again, but the restored text is within the
                // limit, so the second call changes nothing.
                edtNotifNumber.Text = e.OldTextValue ?? "";
            }
        }

		/// <summary>
		/// Pops the top page of the master-detail Detail only when Detail is a NavigationPage;
		/// otherwise nothing happens, and the pop is not awaited.
		/// </summary>
		void PopPage()
		{
			try
			{
				var nav = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
				if (nav != null)
				{
					nav.PopAsync();
				}
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// Replaces the master-detail Detail with a new navigation stack rooted at the given page,
		/// dropping the previous stack.
		/// </summary>
		void NavigateDetailPage(Page page)
		{
			MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
		}
	}
}

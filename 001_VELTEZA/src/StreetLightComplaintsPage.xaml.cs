/*
 * Collects a street-light complaint made of a pole type chosen from a fixed list in Hindi or
 * English, a pole number fetched from a web service for the device's GPS position, a remark and
 * one photo, then posts it. The constructor builds the UI, fills the pole-type picker and starts
 * the pole-number lookup without awaiting it, so the page shows while the lookup runs. Camera and
 * gallery handlers both feed ShowImage, which checks size, resizes on non-iOS platforms and keeps
 * the bytes in resizedPhoto for submit. Submit checks the fields, then connectivity and GPS
 * through validation, takes a fresh location fix, adds the consumer number and name from local
 * SQLite, and posts everything with the photo as base64. Each message picks its Hindi or English
 * text from DashboardPage.Lang.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

using Xamarin.Forms;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SQLite;
using Plugin.Connectivity;
using Plugin.Geolocator;
using System.Linq;

namespace VELTEZA
{
    public partial class StreetLightComplaintsPage : ContentPage
    {
        /// <summary>
        /// Count of attached photos; the camera and gallery handlers refuse once it is 1, and it
        /// returns to 0 on removal or on a submit that gets a non-empty reply.
        /// </summary>
        int imgCount;
        /// <summary>
        /// Last photo returned by the camera or gallery; ShowImage reads its stream and
        /// Remove_Tapped disposes it.
        /// </summary>
        private MediaFile file;
        /// <summary>
        /// Photo bytes that submit encodes and sends; null means no photo, which validationField
        /// rejects.
        /// </summary>
        byte[] resizedPhoto;
        /// <summary>
        /// Records parsed from the pole-number service; the pole-number picker text is built from
        /// their second and fifth fields.
        /// </summary>
        List<ClsPoleType> listPoleType;
        /// <summary>
        /// Set by the pole-type picker handler and sent as its own argument on submit; in Hindi
        /// mode it holds the Hindi label, not the English key.
        /// </summary>
        string selectedPoleTypeName = "";
        /// <summary>
        /// Connection from the platform ISQLite service, used only on submit to look up the
        /// consumer's name.
        /// </summary>
        SQLiteConnection dbconn;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Order matters here: dbconn is set first, the static pole-type list is filled before any
        /// selection can happen, and GettingPoleType runs in the background while GPSEnable may
        /// raise its own alert at the same time.
        /// </summary>
        public StreetLightComplaintsPage()
        {
            InitializeComponent();
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            Strings.BackPage = "";
            SetUserInterface();
            SetUserEvent();
          
            NavigationPage.SetHasNavigationBar(this, false);
            // imgCount still holds its default 0 here, so the image container starts hidden until
            // ShowImage shows the first photo.
            if (imgCount == 0)
            {
                lytImageContainer.IsVisible = false;
            }
            SetPoleType();
            GettingPoleType();
            GPSEnable();
        }

        /// <summary>
        /// Only warns when geolocation is off and never blocks; the blocking check with a settings
        /// shortcut is validation.
        /// </summary>
        private void GPSEnable()
        {
            if (!CrossGeolocator.Current.IsGeolocationEnabled)
            {
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.Alert("कृपया GPS सक्षम करें।", "चेतावनी", "ठीक है");
                }
                else
                {
                    UserDialogs.Instance.Alert("Please Enable GPS", "Alert!", "OK");
                }
            }
        }
        /// <summary>
        /// Pops the current page from the Detail NavigationPage of
        /// MasterDetails.masterDetailInstatnce; any exception is swallowed, so a failed pop just
        /// leaves this page open.
        /// </summary>
        void PopPage()
        {
            try
            {
                var master = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (master != null)
                {
                    master.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }


        /// <summary>
        /// Both languages add eight labels in the same order;
        /// PkrPoleType_static_SelectedIndexChanged matches on the exact label text, so any label
        /// edited here has to be edited there as well.
        /// </summary>
        void SetPoleType()
        {
            if (DashboardPage.Lang == "hi")
            {
                pkrPoleTypeImg.Items.Add("पीसीसी एलईडी");
                pkrPoleTypeImg.Items.Add("पीसीसी नॉन-एलईडी");
                pkrPoleTypeImg.Items.Add("आयरन एलईडी");
                pkrPoleTypeImg.Items.Add("आयरन नॉन-एलईडी");
                pkrPoleTypeImg.Items.Add("सेमी हाई मास्ट-एलईडी");
                pkrPoleTypeImg.Items.Add("सेमी हाई मास्टनॉन-एलईडी");
                pkrPoleTypeImg.Items.Add("हाई मास्ट-एलईडी");
                pkrPoleTypeImg.Items.Add("हाई मास्ट- नॉन-एलईडी");
            }
            else
            {
                pkrPoleTypeImg.Items.Add("PCC_LED");
                pkrPoleTypeImg.Items.Add("PCC_NonLED");
                pkrPoleTypeImg.Items.Add("IRON_LED");
                pkrPoleTypeImg.Items.Add("IRON_NonLED");
                pkrPoleTypeImg.Items.Add("Semi_High_MastLED");
                pkrPoleTypeImg.Items.Add("Semi_High_MastNonLED");
                pkrPoleTypeImg.Items.Add("High_MastLED");
                pkrPoleTypeImg.Items.Add("High_MastNonLED");
            }
        }

        /// <summary>
        /// Makes the "know more" label tappable; Xamarin labels have no click event of their own.
        /// </summary>
        void SetUserEvent()
        {
            var tapgesture = new TapGestureRecognizer();
            lblKnowMoreabtPoles.GestureRecognizers.Add(tapgesture);
            tapgesture.Tapped += KnowMoreTap_Tapped;
        }
        /// <summary>
        /// Opens a web view page on a fixed image address with a picture of the pole types.
        /// </summary>
        private void KnowMoreTap_Tapped(object sender, EventArgs e)
        {
            var url = "http://203.0.113.28/tctest/img/sll.jpg";
            Navigation.PushAsync(new WebViewPage(url));
        }

        /// <summary>
        /// async void is called from the constructor, so the page appears before the pole numbers
        /// arrive. A failure leaves the picker empty and says no pole number is available.
        /// </summary>
        async void GettingPoleType()
        {
            try
            {

                // These stay empty strings if no position comes back, and the service is then
                // called with empty coordinates.
                string Lat = string.Empty;
                string Lng = string.Empty;

                // On Android, permission is requested only when the current status is Denied; if
                // the answer is still Denied the method returns quietly and the picker stays
                // empty.
                if (Device.OS == TargetPlatform.Android)
                {
					var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
					if (status == PermissionStatus.Denied)
					{
						var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
						if (results[Permission.Location] == PermissionStatus.Denied)
						{ return ; }
					}
				}
                // validation shows its own alert; returning here leaves the pole-number picker
                // empty, and nothing retries the lookup.
                if (!await validation()) {
					return;
				}
				if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }
                // A 10 second timeout; the loading dialog is already showing, so a timeout
                // exception lands in the catch, which hides it.
                var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
                if (position != null)
                {
                    // Invariant culture keeps a '.' decimal point whatever the device locale, so
                    // 28.5 is sent as "28.5" and not "28,5".
                    Lat = position.Latitude.ToString(CultureInfo.InvariantCulture);
                    Lng = position.Longitude.ToString(CultureInfo.InvariantCulture);

                }

                var reslut = await WebServices.GetPoleTypes(Lat, Lng, "100");

                // The dialog is hidden before any alert, so the alert is not covered by the
                // spinner.
                UserDialogs.Instance.HideLoading();
                if (reslut != null)
                {
                    listPoleType = new List<ClsPoleType>();
                    // Each item is a '#'-separated record and is expected to have at least six
                    // fields. A shorter record throws IndexOutOfRange into the catch below. Any
                    // items already parsed are then never added to the picker.
                    foreach (var item in reslut.@string)
                    {
                        var cls = new ClsPoleType();
                        var arry = item.Split('#');
                        cls.Dummy1 = arry[0];
                        cls.Dummy2 = arry[1];
                        cls.Dummy3 = arry[2];
                        cls.Dummy4 = arry[3];
                        cls.Dummy5 = arry[4];
                        cls.Dummy6 = arry[5];
                        listPoleType.Add(cls);

                    }
                }
                else
                {
                    // A null reply shows the alert and returns before the picker loop, so the
                    // picker stays empty.
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", "पोल संख्या उपलब्ध नहीं है।", "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", "Pole Number is Not Available.", "OK");
                    }
                    return;
                }
                // Each picker item is the second and fifth fields joined by a space; for example,
                // the record "a#b#c#d#e#f" appears as "b e", and submit later sends that same text
                // as poleNo.
                if (listPoleType != null)
                {
                    foreach (var item in listPoleType)
                    {
                        pkrPoleType.Items.Add(item.Dummy2 + " " + item.Dummy5);
                    }
                }

            }

            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "पोल संख्या उपलब्ध नहीं है।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Pole Number is Not Available.", "OK");
                }
            }
        }

		/// <summary>
		/// Returns true only when the device is online and geolocation is on. Connectivity is
		/// checked first, so the GPS prompt appears only when online. Either way, the user's choice
		/// returns false, so the caller stops, and the action has to be started again after the
		/// settings change.
		/// </summary>
		private async Task<bool> validation()
		{
			if (!CrossConnectivity.Current.IsConnected)
			{
				if (DashboardPage.Lang == "hi")
				{
					if (await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं"))
					{
						DependencyService.Get<IPreferences>().OpenInternetSetting();
						return false;
					}
					else
					{ return false; }
				}
				else
				{
					if (await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No"))
					{
						DependencyService.Get<IPreferences>().OpenInternetSetting();
						return false;
					}
					else
					{ return false; }
				}
			}
			else if (!CrossGeolocator.Current.IsGeolocationEnabled)
			{
				if (DashboardPage.Lang == "hi")
				{
					if (await DisplayAlert("चेतावनी", "कृपया GPS सक्षम करें।", "सेटिंग खोलें", "नहीं"))
					{
						DependencyService.Get<IPreferences>().OpenGpsSetting();
						return false;
					}
					else
					{ return false; }
				}
				else
				{
					if (await DisplayAlert("Alert!", "Please Enable GPS", "Open Setting", "No"))
					{
						DependencyService.Get<IPreferences>().OpenGpsSetting();
						return false;
					}
					else
					{ return false; }
				}
			}
			return true;
		}


		/// <summary>
		/// On iOS, the back image of the shared ToolbarView gets its recognizers cleared before
		/// this page's tap is added, so a tap runs only this page's PopPage handler. On tablets the
		/// fonts grow and the submit button takes a quarter of App.width minus 10, for example 1024
		/// / 4 - 10 = 246.
		/// </summary>
		void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapgesture = new TapGestureRecognizer();
                tapgesture.Tapped += (d, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapgesture);

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    btnSubmit.HeightRequest = 30;
                }
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblSelectPole.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblSelectPoleNumber.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblKnowMoreabtPoles.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                lblAddress.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                edtRemark.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                btnSubmit.WidthRequest = App.width / 4 - 10;
                btnSubmit.HeightRequest = 50;
                btnSubmit.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                img1.HeightRequest = 150;
                img1.WidthRequest = 150;
                imgPoleType.WidthRequest = 150;
                imgPoleType.HeightRequest = 150;
            }
        }



        /// <summary>
        /// Refuses once one photo is attached. Otherwise it checks the camera, then takes a
        /// medium-size photo at quality 50. A cancelled capture gives a null file, which ShowImage
        /// ignores. Exceptions are swallowed with no message.
        /// </summary>
        private async void BtnCamera_Clicked(object sender, System.EventArgs e)
        {
            if (imgCount == 1)
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "आप अधिक फोटोज नहीं जोड़ सकते।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "You can not add More images", "OK");
                }
            }
            else
            {

                try
                {
                    if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", ":(कोई कैमरा उपलब्ध नहीं है।", "ठीक है");
                        }
                        else
                        {
                            await DisplayAlert("Alert!", ":(No camera available.", "OK");
                        }

                        return;
                    }
                    // The media plugin is initialized before capture; the availability flags above
                    // are read before this call.
                    await CrossMedia.Current.Initialize();
					file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
					{
						Directory = "Sample",
						Name = "test.jpg",
						CompressionQuality = 50,
						PhotoSize = PhotoSize.Medium,
					});
					ShowImage(file);
				}
				catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Same one-photo limit as the camera. Here Initialize runs before the pick-support check,
        /// and a cancelled pick returns null, which ends the handler.
        /// </summary>
        private async void BtnAttachGallary_Clicked(object sender, System.EventArgs e)
        {
            if (imgCount == 1)
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "आप अधिक फोटोज नहीं जोड़ सकते।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "You can not add More images", "OK");
                }
            }
            else
            {
                try
                {
                    await CrossMedia.Current.Initialize();
					if (!CrossMedia.Current.IsPickPhotoSupported)
					{
						if (DashboardPage.Lang == "hi")
						{
							await DisplayAlert("तस्वीरें सपोर्ट नहीं हो रही हैं", ":( तस्वीरों को अनुमति नहीं है।", "ठीक है");
						}
						else
						{
							await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
						}

						return;
					}
					file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
					{
						PhotoSize = PhotoSize.Medium,
					});

					if (file == null)
						return;
					ShowImage(file);
				}
				catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Reads the whole photo into memory and rejects files larger than 2097153 bytes, one more
        /// than 2 × 1024 × 1024; a rejected photo leaves resizedPhoto and imgCount unchanged. iOS
        /// keeps the bytes as they are, and other platforms pass them to ICompress.ResizeImage with
        /// 230 and 300.
        /// </summary>
        async void ShowImage(MediaFile tempfile)
        {
			if (tempfile == null)
				return;
			var stream = file.GetStream();
            byte[] fileBytes;
            using (var memoryStream = new MemoryStream())
            {
                // The source stream is copied fully before its length is checked, because a
                // MediaFile stream has no size known in advance.
                stream.CopyTo(memoryStream);
                fileBytes = memoryStream.ToArray();
            }
            stream.Dispose();
            if (fileBytes.Length > 2097153)
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "छवि का आकार 2 एमबी से कम होना चाहिए", "ठीक है");
                    return;
                }
                else
                {
                    DisplayAlert("Alert!", "Image size should be less than 2 MB", "OK");
                    return;
                }
            }
            if (Device.OS == TargetPlatform.iOS)
            {
                resizedPhoto = fileBytes;
            }

            else
            {
                resizedPhoto = await DependencyService.Get<ICompress>().ResizeImage(fileBytes, 230, 300);
            }
            // stream was just read and is still non-null at this point, so each accepted photo
            // raises imgCount by one.
            if (stream != null)
            {
                imgCount = imgCount + 1;
            }
            // The stream factory reads the resizedPhoto field each time the image loads, so the
            // bytes must stay in that field while the photo is shown.
            if (imgCount == 1)
            {
                gridImg1.IsVisible = true;
                img1.Source = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(resizedPhoto);
                });
                stream = null;
                lytImageContainer.IsVisible = true;
            }
            if (imgCount == 2)
            {
                img2.IsVisible = true;
                img2.Source = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(resizedPhoto);
                });
                stream = null;
            }
            if (imgCount == 3)
            {
                img3.IsVisible = true;
                img3.Source = ImageSource.FromStream(() =>
                {
                    return new MemoryStream(resizedPhoto);
                });
            }

        }

        /// <summary>
        /// Runs in this order: a button bounce of four 100 ms steps, about 400 ms in all, then the
        /// Android location permission, then the field checks, then connectivity and GPS. Field
        /// errors are therefore reported before any network prompt.
        /// </summary>
        private async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                await btnSubmit.ScaleTo(0.9, 100, Easing.Linear);
                await btnSubmit.ScaleTo(1, 100, Easing.BounceIn);
                await btnSubmit.ScaleTo(0.99, 100, Easing.Linear);
                await btnSubmit.ScaleTo(1, 100, Easing.BounceIn);
                if (Device.OS == TargetPlatform.Android)
                {
					var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
					if (status == PermissionStatus.Denied)
					{
						var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Location);
						if (results[Permission.Location] == PermissionStatus.Denied)
						{ return; }
					}
				}
				// validationField shows its own alert and guarantees resizedPhoto is non-null for
				// the base64 step below.
				if (!validationField())
				{
					return;
				}
				if (!await validation())
				{
					{
						return;
					}
				}
				string Lat = string.Empty;
				string Lng = string.Empty;

                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }
                // This is a fresh fix taken at submit time with a 10 second timeout. A timeout
                // throws into the outer catch, which hides the loading dialog and reports the
                // failure.
                var position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
                if (position != null)
                {
                    Lat = position.Latitude.ToString(CultureInfo.InvariantCulture);
                    Lng = position.Longitude.ToString(CultureInfo.InvariantCulture);
                }
                // '+' becomes "%2B" because form-urlencoded decoding would read a bare '+' as a
                // space; '/' and '=' stay as they are.
                string base64 = Convert.ToBase64String(resizedPhoto).Replace("+", "%2B");

                // CAName stays empty when no consumer number is stored, becomes "Unknown" when the
                // number has no CADetails row, and takes the first row's Name when there are
                // several.
                string consumerNo = DependencyService.Get<IPreferences>().GetCANumber();
                var CAName = string.Empty;
                if (!string.IsNullOrEmpty(consumerNo))
                {
                    var data = dbconn.Query<CADetails>("select Name from CADetails where CANumber=?", consumerNo);
                    if (data != null)
                    {
                        if (data.Count > 0)
                        {
                            CAName = data.FirstOrDefault().Name;
                        }
                        else
                        {
                            CAName = "Unknown";
                        }
                    }
                }
                // For example, consumer "123", name "Unknown", remark "near gate" and pole text "b
                // e" give "CANumber:123,Name:Unknown,Remarks:near gate,poleNo:b e".
                var sValue = string.Empty;
                if (pkrPoleType.SelectedItem != null)
                {
                    sValue = pkrPoleType.SelectedItem.ToString();
                }
                else
                {
                    sValue = "";
                }
                // This is the free-text description the server receives.
                var discription = string.Format("CANumber:{0},Name:{1},Remarks:{2},poleNo:{3}", consumerNo, CAName, edtRemark.Text, sValue);

                // An empty string is sent when no mobile number is stored.
                var mobileNo = string.Empty;
                if (!string.IsNullOrEmpty(DependencyService.Get<IPreferences>().GetMobileNo()))
                {
                    mobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
                }
                // An IMEI lookup that fails, for example on a platform with no IDeviceImei, sends
                // an empty string and does not stop the submit.
                var imei = string.Empty;
                try
                {
                    imei = DependencyService.Get<IDeviceImei>().GetIMEI();
                }
                catch (Exception)
                {
                    imei = string.Empty;
                }

                // selectedPoleTypeName is the label in the current language, so the server can
                // receive either the English key or the Hindi text.
                var reslut = await WebServices.PostStreetLightComp(mobileNo, imei, Lat, Lng, discription, selectedPoleTypeName, base64);
                UserDialogs.Instance.HideLoading();
                // Any non-empty reply is shown word for word as the outcome. It clears the photo
                // state so a new photo can be attached, while the remark and both pickers keep
                // their values.
                if (!string.IsNullOrEmpty(reslut))
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", reslut, "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", reslut, "OK");
                    }
                    gridImg1.IsVisible = false;
                    resizedPhoto = null;
                    imgCount = 0;
                }
                else
                {
                    // An empty or null reply keeps the photo and all fields, so the user can
                    // submit again without re-entering them.
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", "शिकायत दर्ज करने में विफल .. कृपया फिर से कोशिश करें", "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", "Complaint Posted Failed.. Please Try Again", "OK");
                    }
                }
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "शिकायत दर्ज करने में विफल .. कृपया फिर से कोशिश करें", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Complaint Posted Failed.. Please Try Again", "OK");
                }
            }
        }
        /// <summary>
        /// Checks, in order, pole type, pole number, remark and photo; the first one missing shows
        /// its alert and returns false. The alerts are not awaited, so false comes back while the
        /// alert is still on screen.
        /// </summary>
        bool validationField()
        {
            if (pkrPoleTypeImg.SelectedIndex == -1)
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया पोल प्रकार चुनें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please select pole type", "OK");
                }

                return false;
            }
            if (pkrPoleType.SelectedIndex == -1)
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया पोल नंबर चुनें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please select pole number", "OK");
                }

                return false;
            }
            // IsNullOrEmpty lets a remark made only of spaces through.
            if (string.IsNullOrEmpty(edtRemark.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया पता या लैंडमार्क दर्ज करें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please Enter Address or Landmark", "OK");
                }

                return false;
            }
            if (resizedPhoto == null)
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया फोटो डालें ", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please Capture Image", "OK");
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Maps each label in either language to the same image resource, so "PCC_LED" and its
        /// Hindi label both show PCC_LED.png. selectedPoleTypeName takes the label text itself. A
        /// label that matches no branch leaves the previous image and name in place.
        /// </summary>
        private void PkrPoleType_static_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pkrPoleTypeImg.SelectedItem.ToString().Equals("PCC_LED"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "PCC_LED.png";
                selectedPoleTypeName = "PCC_LED";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("PCC_NonLED"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "PCC_NonLED.png";
                selectedPoleTypeName = "PCC_NonLED";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("IRON_LED"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "IRON_LED.png";
                selectedPoleTypeName = "IRON_LED";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("IRON_NonLED"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "IRON_NonLED.png";
                selectedPoleTypeName = "IRON_NonLED";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("Semi_High_MastLED"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "Semi_High_MastLED.png";
                selectedPoleTypeName = "Semi_High_MastLED";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("Semi_High_MastNonLED"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "Semi_High_MastNonLED.png";
                selectedPoleTypeName = "Semi_High_MastNonLED";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("High_MastLED"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "High_MastLED.png";
                selectedPoleTypeName = "High_MastLED";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("High_MastNonLED"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "High_MastNonLED.png";
                selectedPoleTypeName = "High_MastNonLED";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("पीसीसी एलईडी"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "PCC_LED.png";
                selectedPoleTypeName = "पीसीसी एलईडी";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("पीसीसी नॉन-एलईडी"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "PCC_NonLED.png";
                selectedPoleTypeName = "पीसीसी नॉन-एलईडी";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("आयरन एलईडी"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "IRON_LED.png";
                selectedPoleTypeName = "आयरन एलईडी";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("आयरन नॉन-एलईडी"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "IRON_NonLED.png";
                selectedPoleTypeName = "आयरन नॉन-एलईडी";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("सेमी हाई मास्ट-एलईडी"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "Semi_High_MastLED.png";
                selectedPoleTypeName = "सेमी हाई मास्ट-एलईडी";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("सेमी हाई मास्टनॉन-एलईडी"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "Semi_High_MastNonLED.png";
                selectedPoleTypeName = "सेमी हाई मास्टनॉन-एलईडी";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("हाई मास्ट-एलईडी"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "High_MastLED.png";
                selectedPoleTypeName = "हाई मास्ट-एलईडी";
            }
            else if (pkrPoleTypeImg.SelectedItem.ToString().Equals("हाई मास्ट- नॉन-एलईडी"))
            {
                imgPoleType.IsVisible = true;
                imgPoleType.Source = "High_MastNonLED.png";
                selectedPoleTypeName = "हाई मास्ट- नॉन-एलईडी";
            }

        }

        /// <summary>
        /// Asks for confirmation, then clears the first image slot, resets imgCount and
        /// resizedPhoto and disposes the file, but only when a file exists. lytImageContainer stays
        /// visible after removal.
        /// </summary>
        private async void Remove_Tapped(object sender, EventArgs e)
        {
            if (DashboardPage.Lang == "hi")
            {
                if (await DisplayAlert("पुष्टि करें", "क्या आप तस्वीर हटाना चाहते हैं", "हाँ", "नहीं"))
                {
                    if (file != null)
                    {
                        img1.Source = "";
                        gridImg1.IsVisible = false;
                        imgCount = 0;
                        resizedPhoto = null;
                        file.Dispose();

                    }
                }
            }
            else
            {
                if (await DisplayAlert("Confirm", "Do you want delete image", "Yes", "No"))
                {

                    if (file != null)
                    {
                        img1.Source = "";
                        gridImg1.IsVisible = false;
                        imgCount = 0;
                        resizedPhoto = null;
                        file.Dispose();

                    }
                }
            }
        }

    }
}

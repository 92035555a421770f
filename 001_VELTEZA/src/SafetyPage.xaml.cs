/*
 * Collects a safety issue report made of a description, an email, a remark and one photo, and
 * posts it with the device's position. A photo from the camera or the gallery goes through
 * ShowImage, which reads it into bytes, rejects oversized ones, resizes it on non-iOS platforms
 * and stores the result in resizedPhoto while incrementing imgCount. imgCount and resizedPhoto are
 * the shared state that the capture handlers, validation, Submit_Clicked, ClearFieldsValue and
 * Remove_Tapped read or reset. Submitting runs validation, a permission check and settings checks,
 * then fetches a position and sends the Base64 photo through WebServices.Safety_Post_Issue,
 * clearing the form when the response contains TRUE. Each message is in Hindi when
 * DashboardPage.Lang is "hi" and in English otherwise.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Acr.UserDialogs;
using Plugin.Connectivity;
using System.IO;
using Plugin.Geolocator;

namespace VELTEZA
{
    public partial class SafetyPage : ContentPage
    {
        /// <summary>
        /// Number of photos attached. The camera and gallery handlers refuse a new photo once it
        /// reaches 1, and ClearFieldsValue and Remove_Tapped set it back to 0.
        /// </summary>
        int imgCount;
        /// <summary>
        /// Last MediaFile returned by the camera or the gallery. ShowImage reads its stream and
        /// Remove_Tapped disposes it.
        /// </summary>
        MediaFile file;
        /// <summary>
        /// Photo bytes that img1 displays and Submit_Clicked Base64-encodes. A null value means no
        /// photo, which validation rejects as a missing image.
        /// </summary>
        byte[] resizedPhoto;
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }
        public SafetyPage()
        {
            InitializeComponent();
          
            // Clears the shared back-page marker before the UI is built. The iOS back tap wired in
            // SetUserInterface clears it again after popping.
            Strings.BackPage = "";
          
            SetUserInterface();
            // A new page always has imgCount 0, so the image container starts hidden until
            // ShowImage reveals it.
            if (imgCount == 0)
            {
                lytImageContainer.IsVisible = false;
            }
            // The platform navigation bar is hidden, so on iOS back navigation goes through the
            // toolbar back image wired in SetUserInterface.
            NavigationPage.SetHasNavigationBar(this, false);
        }
        void PopPage()
        {
            try
            {
                // Pops only when the master-detail Detail is a NavigationPage; any other Detail
                // leaves the page in place. Exceptions thrown by the call are swallowed.
                if (MasterDetails.masterDetailInstatnce.Detail is NavigationPage nav)
                {
                    nav.PopAsync();
                }
            }
            catch (Exception) { }
        }
        void SetUserInterface()
        {
            // On iOS the shared toolbar's back image acts as the back button. Its recognizer list
            // is cleared before the tap is added, so a tap runs only this page's handler.
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer Backtap = new TapGestureRecognizer();
                Backtap.Tapped += (d, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(Backtap);
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    btnSubmit.HeightRequest = 30;
                }
            }
            // Tablets get medium-sized text and a submit button a quarter of App.width minus 10
            // wide. For example, an App.width of 800 gives a width request of 190.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lbldesc.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblemailText.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblRemarkText.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                edtDescription.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                edtEmail.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                edtRemark.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                btnSubmit.WidthRequest = ((App.width / 4) - 10);
                btnSubmit.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                img1.HeightRequest = 100;
                img1.WidthRequest = 100;
            }
        }
        /// <summary>
        /// Camera path: refuses when a photo is already attached, checks that a camera can take
        /// photos, then captures a medium-size photo at quality 50 and hands it to ShowImage. A
        /// null result is ignored by ShowImage, and any exception is swallowed without a message.
        /// </summary>
        private async void BtnCamera_Clicked(object sender, EventArgs e)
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
                return;
            }
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", ":(कोई कैमरा उपलब्ध नहीं है।", "ठीक है");
                        return;
                    }
                    else
                    {
                        await DisplayAlert("Alert!", ":(No camera available.", "OK");
                        return;
                    }
                }
                await CrossMedia.Current.Initialize();
                file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
                {

                    Directory = "Sample",
                    Name = "test.jpg",
                    CompressionQuality = 50,
                    PhotoSize = PhotoSize.Medium

                });

                ShowImage(file);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Gallery path, with the same one-photo limit as the camera path: initializes the media
        /// plugin, checks that picking is supported, picks a medium-size photo and passes it to
        /// ShowImage. A null pick returns quietly.
        /// </summary>
        private async void BtnAttachGallary_Clicked(object sender, EventArgs e)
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
                return;
            }
            try
            {

                await CrossMedia.Current.Initialize();
                if (!CrossMedia.Current.IsPickPhotoSupported)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("तस्वीरें सपोर्ट नहीं हो रही हैं", ":( तस्वीरों को अनुमति नहीं है।", "ठीक है");
                        return;
                    }
                    else
                    {
                        await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                        return;
                    }
                }



                this.file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
                {
                    PhotoSize = PhotoSize.Medium
                });
                if (this.file == null)
                    return;
                else
                {
                    ShowImage(this.file);
                }

            }
            catch (Exception) { }
        }
        /// <summary>
        /// Copies the whole photo stream into a byte array through a MemoryStream, then disposes
        /// the source stream before the size check. The stream comes from the file field, and both
        /// callers pass that same field as tempfile.
        /// </summary>
        private async void ShowImage(MediaFile tempfile)
        {
            if (tempfile == null)
            {
                return;
            }
            Stream streamone = file.GetStream();
            byte[] compressedArray;
            using (MemoryStream memoryStream = new MemoryStream())
            {

                streamone.CopyTo(memoryStream);
                compressedArray = memoryStream.ToArray();
            }
            streamone.Dispose();
            // Arrays longer than 2097153 bytes stop here with an alert and leave imgCount and
            // resizedPhoto unchanged. The alert is not awaited, so the method returns while the
            // alert is still shown.
            if (compressedArray.Length > 2097153)
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "छवि का आकार 2 एमबी से कम होना चाहिए", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Image size should be less than 2 MB", "OK");
                }
                return;
            }
            else
            {
                 // iOS keeps the bytes as read. Other platforms resize them through the ICompress
                 // dependency service with the arguments 230 and 300.
                 if (Device.OS== TargetPlatform.iOS)
                {
                    resizedPhoto = compressedArray;
                }
                else
                {
                    resizedPhoto = await DependencyService.Get<ICompress>().ResizeImage(compressedArray, 230, 300);
                }




                // streamone was assigned from GetStream and already used by CopyTo, so it is
                // non-null here and each accepted photo increments imgCount. Under the one-photo
                // limit the count goes from 0 to 1 and img1 is filled.
                if (streamone != null)
                    imgCount = imgCount + 1;
                if (imgCount == 1)
                {
                    gridImg1.IsVisible = true;
                    img1.IsVisible = true;
                    // FromStream takes a factory, so each load wraps resizedPhoto in a new
                    // MemoryStream. The lambda reads the field when it runs, so a later change to
                    // resizedPhoto changes what a reload shows.
                    img1.Source = ImageSource.FromStream(() => new MemoryStream(resizedPhoto));
                    streamone = null;
                    lytImageContainer.IsVisible = true;
                }
                if (imgCount == 2)
                {

                    img2.IsVisible = true;
                    img2.Source = ImageSource.FromStream(() => new MemoryStream(resizedPhoto));
                    streamone = null;
                }
                if (imgCount == 3)
                {

                    img3.IsVisible = true;
                    img3.Source = ImageSource.FromStream(() => new MemoryStream(resizedPhoto));
                }
            }
        }
        /// <summary>
        /// Returns true only when the device is connected and geolocation is enabled. On either
        /// failure it offers to open the matching system settings page, and both answers return
        /// false, so the user must tap Submit again after enabling the setting.
        /// </summary>
        private async Task<bool> CheckSettings()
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
                    {
                        return false;
                    }
                }
                else
                {
                    if (await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No"))
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // GPS is checked only after connectivity passes, so each call shows at most one
            // prompt.
            if (!CrossGeolocator.Current.IsGeolocationEnabled)
            {
                if (DashboardPage.Lang == "hi")
                {
                    if (await DisplayAlert("चेतावनी", "कृपया GPS सक्षम करें।", "सेटिंग खोलें", "नहीं"))
                    {
                        DependencyService.Get<IPreferences>().OpenGpsSetting();
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    if (await DisplayAlert("Alert!", "Please Enable GPS", "Open Setting", "No"))
                    {
                        DependencyService.Get<IPreferences>().OpenGpsSetting();
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;

        }
        /// <summary>
        /// Order: form validation, then location permission on Android, then network and GPS
        /// checks, then position, then upload. Each failed check ends the handler before the loading
        /// dialog is shown; a failed position fix hides it again.
        /// </summary>
        private async void Submit_Clicked(object sender, EventArgs e)
        {
            string Lat = string.Empty;
            string Lng = string.Empty;
            if (!validation())
            {
                return;
            }
            if(Device.OS==TargetPlatform.Android)
            {
                // Only an explicit Denied status triggers a request; any other status falls
                // through to the settings check without asking.
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                if (status == PermissionStatus.Denied)
                {
                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Location });
                    // A second Denied ends the handler silently, with no message and before the
                    // loading dialog appears.
                    if (results[Permission.Location] == PermissionStatus.Denied)
                    {

                        return;
                    }
                }
            }
           
            if (!await CheckSettings())
            {
                return;
            }
            if(DashboardPage.Lang=="hi")
            {
                UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");

            }
            // Waits up to 10 seconds; if no position comes back, Lat and Lng stay empty strings
            // and the report is still posted. A timeout hides the loading dialog and reports the
            // post as failed.
            Plugin.Geolocator.Abstractions.Position position = null;
            try
            {
                position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10d));
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "समस्या दर्ज असफल हुआ", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Issue Posted Failed.", "OK");
                }
                return;
            }
            if (position != null)
            {
                // The invariant culture keeps a decimal point whatever the device locale.
                Lat = position.Latitude.ToString(CultureInfo.InvariantCulture);
                Lng = position.Longitude.ToString(CultureInfo.InvariantCulture);
            }
            // resizedPhoto is non-null here because validation required it. Each '+' in the Base64
            // text is replaced with %2B, while '/' and '=' are left as they are.
            string Attachment1 = Convert.ToBase64String(resizedPhoto).Replace("+", "%2B");
            // The first argument is an empty string. Success is judged only by whether the
            // response text contains TRUE, and that check is case-sensitive.
            var response = await WebServices.Safety_Post_Issue("", edtDescription.Text, edtEmail.Text, edtRemark.Text, Attachment1, Lat, Lng);
            UserDialogs.Instance.HideLoading();
            if (response.Contains("TRUE"))
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "समस्या सफलतापूर्वक दर्ज हुआ", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Issue Posted Sucessfully.", "OK");
                }
                // Clearing runs only on success, so after a failed post the text and the photo
                // stay in place for another try.
                ClearFieldsValue();
            }
            else
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "समस्या दर्ज असफल हुआ", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Issue Posted Failed.", "OK");
                }
            }
        }
        /// <summary>
        /// Resets the form for the next report. The text fields are emptied, img1 and its grid are
        /// hidden, and resizedPhoto and imgCount are reset, so the next submit needs a new photo
        /// and the capture handlers accept one again.
        /// </summary>
        void ClearFieldsValue()
        {
            edtDescription.Text = string.Empty;
            edtEmail.Text = string.Empty;
            edtRemark.Text = string.Empty;
            img1.IsVisible = false;
            gridImg1.IsVisible = false;
            resizedPhoto = null;
            imgCount = 0;
        }
        /// <summary>
        /// Checks the description, the email's presence, the email's format, the remark and the
        /// photo in that order, and stops at the first failure with one alert. Alerts are not
        /// awaited, so false is returned while the alert is still on screen.
        /// </summary>
        bool validation()
        {
            if (string.IsNullOrEmpty(edtDescription.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया विवरण दर्ज करें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please Enter Description", "OK");
                }
                return false;
            }
            if (string.IsNullOrEmpty(edtEmail.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया ईमेल आईडी दर्ज करें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter email id", "OK");
                }
                return false;
            }

            // The email must be word characters, dots or hyphens, then an @, then one domain label
            // of word characters or hyphens, then one or more dot-suffixes of at least two word
            // characters each. A domain ending in a one-character suffix fails, and so does a
            // domain with no dot.
            Regex regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
            Match match = regex.Match(edtEmail.Text);
            if (!match.Success)
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "मान्य ईमेल आईडी दर्ज करें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Enter valid email id", "OK");
                }
                return false;
            }

            if (string.IsNullOrEmpty(edtRemark.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया टिप्पणी दर्ज करें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter remarks", "OK");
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
        /// Asks for confirmation in the current language. On yes, and only when file is set, it
        /// clears img1, hides its grid, resets imgCount and resizedPhoto and disposes file, so
        /// validation again requires a photo. When file is null nothing is reset.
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

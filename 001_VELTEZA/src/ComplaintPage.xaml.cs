/*
 * Runs the page where a customer files a complaint against the CA number kept in preferences,
 * using three linked pickers: complaint category, complaint type and complaint sub-type. Each
 * level first reads its local SQLite table and only calls the SAP OData service when that table
 * has no matching rows; fetched rows are saved so later visits skip the network. The chosen
 * sub-type decides whether the form also needs an actual reading, an MDI value and a photo; when
 * it does, the photo is uploaded first and its returned URL is folded into the remark text.
 * Submitting checks connectivity, then the fields, builds a ClsNotificationPayload, posts it as
 * JSON and reads the reply to tell a created notification number from an error text. The three
 * lists, the photo bytes and CurrentUploadImageDecision are shared by the handlers, and
 * ClearPkrValue resets the form after the buttons are used and after the submit replies that end
 * in a message.
 */
using System.Threading.Tasks;
using SQLite;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Media;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class ComplaintPage : ContentPage
    {
        /// <summary>
        /// Holds the most recent camera result; ShowImage reads the photo bytes from this field.
        /// </summary>
        private Plugin.Media.Abstractions.MediaFile file;
        /// <summary>
        /// Photo bytes shown in img1 and sent on submit. Null means no photo, which validation()
        /// rejects whenever a photo is required; ClearPkrValue sets it back to null.
        /// </summary>
        private byte[] resizedPhoto;
        /// <summary>
        /// Connection from the platform ISQLite service, used as the local cache for complaint
        /// heads, types and sub-types.
        /// </summary>
        private SQLiteConnection dbconn;
        bool flagBill,
            flagPayment,
            flagSupply;

        /// <summary>
        /// Set by the sub-type handler. Yes makes validation() demand a reading, an MDI value and a
        /// photo, and makes submit upload the photo before posting.
        /// </summary>
        public UploadImageDecision CurrentUploadImageDecision = UploadImageDecision.No;
        /// <summary>
        /// Complaint heads, filled from the local table or the service. The category buttons and
        /// the category picker map a description text to its Head code through this list.
        /// </summary>
        List<ClsComplaintTypeHead> _ListComplaintHeadValue = new List<ClsComplaintTypeHead>();
        /// <summary>
        /// Types for the chosen head. Its Qmartx values are the picker texts, so the type handler
        /// finds the selected entry by matching text against this list.
        /// </summary>
        List<ClsComplaintType> _listComplaintType = new List<ClsComplaintType>();
        /// <summary>
        /// Sub-types for the chosen type. Submit finds the selected Priokx here to get the Qmart
        /// and Priok values it sends.
        /// </summary>
        List<ClsComplSubType> _listCompSubType = new List<ClsComplSubType>();

        public ComplaintPage()
        {
            // Must come first, because every later call in the constructor uses controls declared
            // in XAML.
            InitializeComponent();

            #region SQLite
            // The connection is opened here so it exists before OnAppearing reads the cached
            // heads.
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            #endregion
            NavigationPage.SetHasNavigationBar(this, false);
            SetHasUserInterface();
            SetCAPickerNumber();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // OnAppearing runs each time the page is shown; once heads are stored locally,
            // GetComplaintsType returns without any network call.
            GetComplaintsType();
        }

        /// <summary>
        /// Pops the top page from the master-detail's detail stack when that detail is a
        /// NavigationPage. Any exception is swallowed, so if no master-detail instance is set, the
        /// page simply stays.
        /// </summary>
        void PopPage()
        {
            try
            {
                var mdPage = MasterDetails.masterDetailInstatnce.Detail;
                if (mdPage is NavigationPage)
                {
                    (mdPage as NavigationPage).PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills the CA number from preferences and appends the three category texts. Items.Add
        /// appends, so a second call without clearing would list each category twice; ClearPkrValue
        /// clears the items before calling this again.
        /// </summary>
        void SetCAPickerNumber()
        {
            // These three texts are the exact strings Complaint_SelectedIndexChanged compares
            // against when it picks a head description.
            pkrCANumber.Text = DependencyService.Get<IPreferences>().GetCANumber();

            pkrComplaint.Items.Add("Reading/Billing/Meter Complaints");
            pkrComplaint.Items.Add("Payment Complaints");
            pkrComplaint.Items.Add("Supply Related Complaints");
        }

        /// <summary>
        /// Empties all three pickers and the text fields, hides the meter and photo sections, drops
        /// the photo, then refills the category picker so a new complaint can start.
        /// </summary>
        void ClearPkrValue()
        {
            pkrComplaint.Items.Clear();
            pkrCompSubType.Items.Clear();
            pkrComplaintType.Items.Clear();
            edtActualReading.Text = "";
            edtMDI.Text = "";
            edtRemark.Text = "";
            lytImage.IsVisible = false;
            gridMeterValue.IsVisible = false;
            resizedPhoto = null;
            img1.Source = null;
            SetCAPickerNumber();
        }

        /// <summary>
        /// Adjusts layout per platform. On iOS it shortens the submit button and shows the shared
        /// toolbar's back image with a tap handler that pops this page and clears Strings.BackPage.
        /// On desktop idiom it enlarges the three category labels to the medium named size and pads
        /// the mail grid.
        /// </summary>
        void SetHasUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                btnSubmit.HeightRequest = 30;
                ToolbarView.Current._backImage.IsVisible = true;
                var tapback = new TapGestureRecognizer();
                tapback.Tapped += (d, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                // ToolbarView.Current is shared, so old tap recognizers are cleared first;
                // otherwise each new instance of this page would add another handler to the same
                // back image.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapback);
            }

            if (Device.Idiom == TargetIdiom.Desktop)
            {
                lblPayCompl.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Xamarin.Forms.Label));
                lblBillingComp.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Xamarin.Forms.Label));
                lblSupplyRelComp.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Xamarin.Forms.Label));

                gridMailComplaint.Padding = new Thickness(10, 20, 10, 20);
            }
        }

        /// <summary>
        /// Reacts to a sub-type choice. The placeholder text "Choose one entry" counts as no
        /// choice: the selection is cleared and an alert shown. "No Reading" and "Wrong Reading"
        /// switch the form into reading-and-photo mode; any other sub-type switches it back. For
        /// example, choosing "Wrong Reading" shows the meter grid and image section, and
        /// validation() will later require reading, MDI and photo.
        /// </summary>
        private void ComplaintSubType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pkrCompSubType.SelectedItem != null)
            {
                if (pkrCompSubType.SelectedItem.ToString().Equals("Choose one entry"))
                {
                    // Clearing the selection raises this event again; the outer null check makes
                    // that second call do nothing.
                    pkrCompSubType.SelectedItem = null;
                    if (DashboardPage.Lang.Equals("hi"))
                    {
                        DisplayAlert("चेतावनी", "कृपया शिकायत के उप प्रकार का चयन करें।",
                            "ठीक है");
                    }
                    else
                    {
                        DisplayAlert("Alert!", "Please select complaint sub type",
                            "OK");
                    }
                    return;
                }

                if (pkrCompSubType.SelectedItem.ToString().Equals("No Reading") || pkrCompSubType.SelectedItem.ToString().Equals("Wrong Reading"))
                {

                    CurrentUploadImageDecision = UploadImageDecision.Yes;
                    gridMeterValue.IsVisible = true;
                    lytImage.IsVisible = true;
                }
                else
                {
                    CurrentUploadImageDecision = UploadImageDecision.No;
                    gridMeterValue.IsVisible = false;
                    lytImage.IsVisible = false;
                }
            }
        }


        /// <summary>
        /// Loads complaint heads cache-first. Only when the local table is empty does it check
        /// connectivity, show a loading dialog, fetch ZHead_DDSet from the ServiceNoti endpoint and
        /// store the rows. A null result only shows an alert, which leaves the head list empty.
        /// </summary>
        async void GetComplaintsType()
        {
            // A non-empty local table both fills the head list and ends the method, so the service
            // is asked for heads only while the table is empty.
            if (CheckDBHeaderList())
            {
                return;
            }
            

            // Returns false when offline, after the user either opens settings or leaves the page.
            if (!await Validation())
            {
                return;
            }

            if (DashboardPage.Lang.Equals("hi"))
            {
                UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
            }

            var res = await App.SapClient.WhereAsync<ClsComplaintTypeHead>
                (URLS.ServiceNoti, "ZHead_DDSet", true, "d.results");

            UserDialogs.Instance.HideLoading();

            if (res.Item1 != null)
            {
                _ListComplaintHeadValue = res.Item1;

                // The second argument asks sqlite-net to run all the inserts in one transaction,
                // so the heads are stored together.
                dbconn.InsertAll(_ListComplaintHeadValue, true);
            }
            else
            {
                if (DashboardPage.Lang.Equals("hi"))
                {
                    await DisplayAlert("चेतावनी", "शिकायत प्रकार उपलब्ध नहीं है।",
                        "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Complaints Type is not available",
                        "OK");
                }
            }        
        }

        /// <summary>
        /// Checks connectivity; true only when connected. When offline it asks, in the current
        /// language, whether to open settings: yes opens the internet settings, no pops the page,
        /// and both return false. Any exception also returns false. The lower-case validation() is
        /// a separate check of the form fields.
        /// </summary>
        async Task<bool> Validation()
        {
            try
            {
                if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        var result = await UserDialogs.Instance.ConfirmAsync("कृपया इंटरनेट सक्षम करें।",
                 "चेतावनी", "सेटिंग खोलें", "नहीं");

                        if (result)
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
                        var result = await UserDialogs.Instance.ConfirmAsync("Please Enable Internet",
                 "Alert!", "Open Setting", "No");

                        if (result)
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
            }
            return false;
        }

        /// <summary>
        /// Returns true and fills the head list when the local head table has at least one row;
        /// otherwise returns false and leaves the list unchanged.
        /// </summary>
        bool CheckDBHeaderList()
        {
            var result = dbconn.Query<ClsComplaintTypeHead>("select * from ClsComplaintTypeHead");

            if (result != null)
            {
                if (result.Count() > 0)
                {
                    _ListComplaintHeadValue = result;
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clears the form, looks up the Head code whose description is "Billing and Meter
        /// Complaints" and opens ComplaintPopUp with the display title and that code. When no head
        /// matches, FirstOrDefault passes null as the code. Any exception shows the "not available"
        /// alert.
        /// </summary>
        async void BtnBillingMetrCompl_Clicked(object sender, EventArgs e)
        {
            ClearPkrValue();

            try
            {
                // The service description text differs from the picker title, so the lookup uses
                // the description string rather than the title.
                var _head = _ListComplaintHeadValue.Where(temp => temp.Description.Equals("Billing and Meter Complaints")).
                        Select(temp => temp.Head.ToString()).ToList();

                await Navigation.PushPopupAsync(new ComplaintPopUp("Reading/Billing/Meter Complaints", _head.FirstOrDefault()));
            }
            catch (Exception ex)
            {
                if (DashboardPage.Lang.Equals("hi"))
                {
                    await DisplayAlert("चेतावनी", "शिकायत प्रकार उपलब्ध नहीं है।",
                        "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Complaints Type is not available",
                        "OK");
                }
            }
        }

        /// <summary>
        /// Rebuilds the type picker from the type list. "Reading Request" is renamed in the list
        /// entry itself, not only in the picker, so that the type handler's text match against
        /// Qmartx still finds it. Because the entry is changed in place, a second rebuild no longer
        /// matches the old text and does not rename it twice.
        /// </summary>
        void SetComplaintTypePicker()
        {
            pkrComplaintType.Items.Clear();
            if (_listComplaintType != null)
            {
                foreach (ClsComplaintType temp in _listComplaintType)
                {
                    if (temp.Qmartx.Equals("Reading Request"))
                    {
                        temp.Qmartx = "Reading Request/Wrong Reading";
                    }
                    pkrComplaintType.Items.Add(temp.Qmartx);
                }
            }
        }

        /// <summary>
        /// Takes a photo when a camera is present and photo capture is supported, at medium size
        /// and compression quality 50, then hands the result to ShowImage. If the user cancels, the
        /// result is null and ShowImage returns at once. Exceptions are swallowed, leaving any
        /// earlier photo in place.
        /// </summary>
        async void BtnCamera_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
                {
                    if (DashboardPage.Lang.Equals("hi"))
                    {
                        await DisplayAlert("चेतावनी", ":(कोई कैमरा उपलब्ध नहीं है।",
                            "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", ":(No camera available.",
                            "OK");
                    }

                    return;
                }
                await CrossMedia.Current.Initialize();

                file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "Sample",
                    Name = "test.jpg",
                    CompressionQuality = 50,
                    PhotoSize = Plugin.Media.Abstractions.PhotoSize.Medium
                });

                ShowImage(file);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Copies the captured photo into a byte array and shows it. iOS keeps the bytes as
        /// captured; other platforms pass them to the ICompress service with 230 and 300 as size
        /// arguments. The result becomes resizedPhoto, which submit uploads.
        /// </summary>
        async void ShowImage(Plugin.Media.Abstractions.MediaFile tempfile)
        {
            if (tempfile == null)
            {
                return;
            }
            else
            {
                var stream = file.GetStream();
                byte[] photoBytes;

                using (var memoryStream = new MemoryStream())
                {
                    stream.CopyTo(memoryStream);
                    photoBytes = memoryStream.ToArray();
                }
                // The file stream can be released here because all its bytes have already been
                // copied into photoBytes.
                stream.Dispose();

                if (Device.OS == TargetPlatform.iOS)
                {
                    resizedPhoto = photoBytes;
                    // The source lambda builds a fresh MemoryStream on each call, so the image can
                    // be read again from the same bytes.
                    img1.Source = ImageSource.FromStream(() => { return new MemoryStream(resizedPhoto); });
                }
                else
                {
                    resizedPhoto = await DependencyService.Get<ICompress>().ResizeImage(photoBytes, 230, 300);
                    img1.Source = ImageSource.FromStream(() => { return new MemoryStream(resizedPhoto); });
                }
            }
        }

        /// <summary>
        /// Same flow as the billing button, using the head described as "Payment" and the title
        /// "Payment Complaints".
        /// </summary>
        async void BtnPaymentComp_Clicked(object sender, EventArgs e)
        {
            ClearPkrValue();

            try
            {
                var _head = _ListComplaintHeadValue.Where(temp => temp.Description.Equals("Payment")).
                        Select(temp => temp.Head.ToString()).ToList();

                await Navigation.PushPopupAsync(new ComplaintPopUp("Payment Complaints", _head.FirstOrDefault()));
            }
            catch (Exception ex)
            {
                if (DashboardPage.Lang.Equals("hi"))
                {
                    await DisplayAlert("चेतावनी", "शिकायत प्रकार उपलब्ध नहीं है।",
                        "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Complaints Type is not available",
                        "OK");
                }
            }
        }

        /// <summary>
        /// Same flow as the billing button, using the head described as "Supply Related Complaints"
        /// for both the lookup and the title.
        /// </summary>
        private async void BtnSupplyRelatedCompl_Clicked(object sender, EventArgs e)
        {

            ClearPkrValue();

            try
            {
                var _head = _ListComplaintHeadValue.Where(temp => temp.Description.Equals("Supply Related Complaints")).
                        Select(temp => temp.Head.ToString()).ToList();

                await Navigation.PushPopupAsync(new ComplaintPopUp("Supply Related Complaints", _head.FirstOrDefault()));
            }
            catch (Exception ex)
            {
                if (DashboardPage.Lang.Equals("hi"))
                {
                    await DisplayAlert("चेतावनी", "शिकायत प्रकार उपलब्ध नहीं है।",
                        "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Complaints Type is not available",
                        "OK");
                }
            }
        }

        /// <summary>
        /// Checks the form in a fixed order and stops at the first gap, showing an alert without
        /// waiting for it: category, type, sub-type; then, in reading-and-photo mode, actual
        /// reading, MDI and photo; and finally remarks, which are always required. For example,
        /// with "Wrong Reading" chosen and a reading typed but MDI empty, it shows "Please enter
        /// MDI" and returns false.
        /// </summary>
        bool validation()
        {
            if (pkrComplaint.SelectedItem == null)
            {
                if (DashboardPage.Lang.Equals("hi"))
                {
                    DisplayAlert("चेतावनी", "कृपया शिकायत का चयन करें।",
                        "ठीक है");
                    return false;
                }
                else
                {
                    DisplayAlert("Alert!", "Please Select Complaint",
                        "OK");
                    return false;
                }
            }

            if (pkrComplaintType.SelectedItem == null)
            {
                if (DashboardPage.Lang.Equals("hi"))
                {
                    DisplayAlert("चेतावनी", "कृपया शिकायत के प्रकार का चयन करें।",
                        "ठीक है");
                    return false;
                }
                else
                {
                    DisplayAlert("Alert!", "Please select complaint type",
                        "OK");
                    return false;
                }
            }

            if (pkrCompSubType.SelectedItem == null)
            {
                if (DashboardPage.Lang.Equals("hi"))
                {
                    DisplayAlert("चेतावनी", "कृपया शिकायत के उप प्रकार का चयन करें।",
                        "ठीक है");
                    return false;
                }
                else
                {
                    DisplayAlert("Alert!", "Please select complaint sub type",
                        "OK");
                    return false;
                }
            }

            if (CurrentUploadImageDecision.Equals(UploadImageDecision.Yes))
            {
                if (string.IsNullOrEmpty(edtActualReading.Text))
                {
                    if (DashboardPage.Lang.Equals("hi"))
                    {
                        DisplayAlert("चेतावनी", "कृपया वास्तविक रीडिंग दर्ज करें",
                            "ठीक है");
                        return false;
                    }
                    else
                    {
                        DisplayAlert("Alert!", "Please enter actual reading",
                            "OK");
                        return false;
                    }
                }

                if (string.IsNullOrEmpty(edtMDI.Text))
                {
                    if (DashboardPage.Lang.Equals("hi"))
                    {
                        DisplayAlert("चेतावनी", "कृपया एमडीआई दर्ज करें",
                            "ठीक है");
                        return false;
                    }
                    else
                    {
                        DisplayAlert("Alert!", "Please enter MDI",
                            "OK");
                        return false;
                    }
                }

                if (resizedPhoto == null)
                {
                    if (DashboardPage.Lang.Equals("hi"))
                    {
                        DisplayAlert("चेतावनी", "कृपया फोटो डालें ",
                            "ठीक है");
                        return false;
                    }
                    else
                    {
                        DisplayAlert("Alert!", "Please Capture Image",
                            "OK");
                        return false;
                    }
                }
            }
            if (string.IsNullOrEmpty(edtRemark.Text))
            {
                if (DashboardPage.Lang.Equals("hi"))
                {
                    DisplayAlert("चेतावनी", "कृपया टिप्पणी दर्ज करें।",
                        "ठीक है");
                    return false;
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter remarks",
                        "OK");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Handles submit in stages: a press animation, the connectivity check, the field checks,
        /// an optional photo upload, building and posting the notification, then reading the reply.
        /// Each stage that fails shows a message and returns before the next.
        /// </summary>
        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imageUrl = string.Empty;
                // Four short scale steps of 100 ms each give the button a pressed look before any
                // check runs.
                await btnSubmit.ScaleTo(0.9, 100, Easing.Linear);
                await btnSubmit.ScaleTo(1, 100, Easing.BounceIn);
                await btnSubmit.ScaleTo(0.99, 100, Easing.Linear);
                await btnSubmit.ScaleTo(1, 100, Easing.BounceIn);

                if (!await Validation())
                {
                    return;
                }
                if (!validation())
                {
                    return;
                }



                if (CurrentUploadImageDecision.Equals(UploadImageDecision.Yes))
                {
                    // The upload name is the stored mobile number, then the OS text, then a random
                    // number from 0 to 99999; on Android with random 4821 it ends in
                    // "Android4821". On platforms other than iOS and Android the OS part stays
                    // empty.
                    var newimagerandom = new Random().Next(0, 100000);
                    var randon = newimagerandom.ToString();
                    var MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
                    var OsString = string.Empty;
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        OsString = "iOS";
                    }
                    if (Device.OS == TargetPlatform.Android)
                    {
                        OsString = "Android";
                    }
                    var imageName = string.Format("{0}{1}{2}", MobileNo, OsString, randon);

                    // Base64 text can contain plus signs; each is replaced with its
                    // percent-encoded form %2B before the upload call.
                    var image_64 = System.Convert.ToBase64String(resizedPhoto).Replace("+", "%2B");

                    if (DashboardPage.Lang.Equals("hi"))
                    {
                        UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                    }
                    else
                    {
                        UserDialogs.Instance.ShowLoading("Please Wait..");
                    }

                    // Item1 reports whether the upload worked and Item2 carries the image URL,
                    // which goes into the remark. A failed upload stops the submit before anything
                    // is posted.
                    var responce = await WebServices.UploadImageReadingComplaint(image_64, imageName);

                    UserDialogs.Instance.HideLoading();

                    if (responce.Item1)
                    {
                        imageUrl = responce.Item2;
                    }
                    else
                    {
                        if (DashboardPage.Lang.Equals("hi"))
                        {
                            await DisplayAlert("चेतावनी", "फोटो अपलोड असफल रहा..कृपया फिर से प्रयास करें।",
                                "ठीक है");
                            return;
                        }
                        else
                        {
                            await DisplayAlert("Alert!", "Image Upload Failed\nPlease Try Again",
                                "OK");
                            return;
                        }
                    }
                }

                // The sub-type is matched by its display text (Priokx) in the list that last
                // filled the sub-type picker. If no row matches, FirstOrDefault returns null, the
                // next lines throw, and the outer catch says the complaint type is not available.
                var _subPrio = _listCompSubType.Where(temp => temp.Priokx.Equals(pkrCompSubType.SelectedItem.ToString()));

                var noti = new ClsNotificationPayload();
                noti.PVkont = pkrCANumber.Text;
                // With reading 1520, MDI 3.5 and remark "meter stuck", this gives "Actual
                // Reading:1520 MDI:3.5 Remarks:meter stuck URL:" followed by the uploaded image
                // URL. It is only used in reading-and-photo mode; otherwise the remark is just
                // "Remarks:" plus the text.
                var actualreading = string.Format("Actual Reading:{0} MDI:{1} Remarks:{2} URL:{3}", edtActualReading.Text,
                    edtMDI.Text, edtRemark.Text, imageUrl);
                if (CurrentUploadImageDecision.Equals(UploadImageDecision.Yes))
                {
                    noti.PRemark = actualreading;
                }
                else
                {
                    noti.PRemark = string.Format("Remarks:{0}", edtRemark.Text);
                }

                // Qmart and Priok come from the first sub-type whose display text equals the
                // selected picker text.
                noti.PQmart = _subPrio.FirstOrDefault().Qmart;
                noti.PPriok = _subPrio.FirstOrDefault().Priok;
                // Every other payload field is sent as an empty string, or for amounts as a zero
                // written with fixed decimal places.
                noti.PRelation = "";
                noti.PStartDate = "";
                noti.PEnddate = "";
                noti.PAddress = "";
                noti.PAdvamt = "0.000";
                noti.PAklasse = "";
                noti.PError = "";
                noti.PHeadDesc = "";
                noti.PMobNumber = DependencyService.Get<IPreferences>().GetMobileNo();
                noti.PName = "";
                noti.PName1 = "";
                noti.PZzcontDemand = "0.0000000";
                noti.PWert1 = "0.0000000";
                noti.PHead = "";
                noti.PPoletype = "";
                noti.PTelNumber = "";
                noti.PTariftyp = "";
                noti.PName2 = "";

                // P_MODE is set only on iOS and Android; on any other platform it keeps the
                // payload's default value.
                if (Device.OS == TargetPlatform.iOS)
                {
                    noti.P_MODE = "iOS";
                }
                else if (Device.OS == TargetPlatform.Android)
                {
                    noti.P_MODE = "Android";
                }

                // The payload is serialized to JSON text here and that text is posted.
                string createnotification = JsonConvert.SerializeObject(noti);

                if (DashboardPage.Lang.Equals("hi"))
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }

                // Posts the JSON to the ZMCF_CREATE_NOTIFSet entity set on the BillDetails
                // endpoint and reads the reply under "d". Item1 holds the parsed reply, or null
                // with an error message in Item2.
                var res = await App.SapClient.PostAsyncHttpNotifications<ResNotification>
                (URLS.BillDetails, "ZMCF_CREATE_NOTIFSet", createnotification, "d");

                UserDialogs.Instance.HideLoading();
                if (res.Item1 != null)
                {
                    // Reply rules: an empty EReturn with a Msgtx shows that message and clears the
                    // form; an empty EReturn and empty Msgtx does nothing, so the form is kept; a
                    // numeric EReturn is shown as the new notification number; any other EReturn
                    // is shown as the message.
                    if (string.IsNullOrEmpty(res.Item1.EReturn))
                    {
                        if (!string.IsNullOrEmpty(res.Item1.Msgtx))
                        {
                            if (DashboardPage.Lang.Equals("hi"))
                            {
                                await DisplayAlert("चेतावनी", res.Item1.Msgtx,
                                    "ठीक है");
                            }
                            else
                            {
                                await DisplayAlert("Alert!", res.Item1.Msgtx,
                                    "OK");
                            }

                            ClearPkrValue();
                            return;
                        }

                    }
                    else
                    {
                        var value = 0;
                        try
                        {
                            // The conversion only tests whether EReturn is a whole number; its
                            // value is discarded. "000412345" passes and is shown as the
                            // notification number, while "Invalid CA" throws and is shown as text.
                            // A number too large for a 64-bit integer also throws and is treated
                            // as text.
                            Convert.ToInt64(res.Item1.EReturn);
                            if (DashboardPage.Lang.Equals("hi"))
                            {
                                await DisplayAlert("चेतावनी", "नोटिफिकेशन सफलतापूर्वक बन गई है। आपकी अधिसूचना संख्या है :" + res.Item1.EReturn,
                                    "ठीक है");
                            }
                            else
                            {
                                await DisplayAlert("Alert!", "Notification has been created successfully\n\nYour notification number is :" + res.Item1.EReturn,
                                    "OK");
                            }
                            ClearPkrValue();
                            return;

                        }
                        catch (Exception ex)
                        {
                            value = 1;
                        }

                        if (value == 1)
                        {
                            if (DashboardPage.Lang.Equals("hi"))
                            {
                                await DisplayAlert("चेतावनी", res.Item1.EReturn,
                                    "ठीक है");
                            }
                            else
                            {
                                await DisplayAlert("Alert!", res.Item1.EReturn,
                                    "OK");
                            }

                            ClearPkrValue();
                            return;

                        }

                    }
                }
                else
                {
                    // With no parsed reply, the client's message in Item2 is shown and the form is
                    // kept so the user can submit again.
                    if (DashboardPage.Lang.Equals("hi"))
                    {
                        await DisplayAlert("चेतावनी", res.Item2,
                            "ठीक है");
                        return;
                    }
                    else
                    {
                        await DisplayAlert("Alert!", res.Item2,
                            "OK");
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Closes any loading dialog left open by the upload or the post before the generic
                // alert is shown.
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang.Equals("hi"))
                {
                    await DisplayAlert("चेतावनी", "शिकायत प्रकार उपलब्ध नहीं है।",
                        "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Complaints Type is not available",
                        "OK");
                }
            }
        }

        /// <summary>
        /// Reacts to a type choice. The placeholder clears the selection and alerts. Otherwise it
        /// finds the list entry whose Qmartx equals the picker text, uses its Qmart to look for
        /// cached sub-types, and if none are found, fetches ZPriority_DDSet filtered by that
        /// entry's Head and Qmart, stores the rows and fills the sub-type picker.
        /// </summary>
        async void ComplaintType_SelectedIndexChanged(object sender, EventArgs e)
        {
            XPicker obj = sender as XPicker;
            if (obj.SelectedItem != null)
            {
                if (obj.SelectedItem.ToString().Equals("Choose one entry"))
                {
                    obj.SelectedItem = null;
                    if (DashboardPage.Lang.Equals("hi"))
                    {
                        await DisplayAlert("चेतावनी", "कृपया शिकायत के प्रकार का चयन करें।",
                            "ठीक है");
                        return;
                    }
                    else
                    {
                        await DisplayAlert("Alert!", "Please select complaint type",
                            "OK");
                        return;
                    }
                }

                // The query is lazy, so each FirstOrDefault below runs the text match again and
                // returns the same first entry.
                var fitreItem = _listComplaintType.Where(temp => temp.Qmartx.Equals(obj.SelectedItem.ToString()));

                if (fitreItem != null)
                {
                    // if complaint sub type is found in db than no need to perform API Call

                    if (CheckComplaintSubTypeDb(fitreItem.FirstOrDefault().Head, fitreItem.FirstOrDefault().Qmart))
                    {
                        return;
                    }
                    // Builds the OData request path with an equality filter on both PHead and
                    // PQmart and asks for JSON output.
                    var urlpath = "ZPriority_DDSet?$filter=PHead eq '" + fitreItem.FirstOrDefault().Head + "' and PQmart eq '" + fitreItem.FirstOrDefault().Qmart + "'&$format=json";
                    if (DashboardPage.Lang.Equals("hi"))
                    {
                        UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                    }
                    else
                    {
                        UserDialogs.Instance.ShowLoading("Please Wait..");
                    }

                    var result = await App.SapClient.WhereAsync<ClsComplSubType>
                        (URLS.ServiceNoti, urlpath, false, "d.results");

                    UserDialogs.Instance.HideLoading();

                    if (result.Item1 != null)
                    {
                        _listCompSubType = result.Item1;

                        // Storing the fetched rows lets the next choice of the same type be served
                        // from the local table.
                        dbconn.InsertAll(_listCompSubType, true);

                        SetComplaintSubTypePicker();
                    }
                    else
                    {
                        if (DashboardPage.Lang.Equals("hi"))
                        {
                            await DisplayAlert("चेतावनी", "शिकायत उप-प्रकार उपलब्ध नहीं है।",
                                "ठीक है");
                        }
                        else
                        {
                            await DisplayAlert("Alert!", "Complaint Sub Type is Not Available",
                                "OK");
                        }
                    }

                }
            }
        }


        /// <summary>
        /// Returns true after loading the rows into the sub-type list and refilling the picker when
        /// any stored sub-type has the given Qmart. Rows are selected by Qmart alone; head is not
        /// part of the query. An empty result returns false and leaves the list unchanged.
        /// </summary>
        bool CheckComplaintSubTypeDb(string head, string qmart)
        {
            var result = dbconn.Query<ClsComplSubType>("select * from ClsComplSubType where Qmart=?", qmart);

            if (result != null)
            {
                if (result.Count() > 0)
                {
                    _listCompSubType = result;
                    SetComplaintSubTypePicker();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Rebuilds the sub-type picker from the sub-type list, using each entry's Priokx text, in
        /// the order they appear in the list.
        /// </summary>
        void SetComplaintSubTypePicker()
        {
            pkrCompSubType.Items.Clear();
            if (_listCompSubType != null)
            {
                foreach (ClsComplSubType temp in _listCompSubType)
                {
                    pkrCompSubType.Items.Add(temp.Priokx);
                }
            }
        }

        /// <summary>
        /// Maps the chosen category text to its Head code, then loads that head's complaint types
        /// cache-first: the local table by Head, otherwise a ZNotif_DDSet request filtered by
        /// PHead, whose rows are stored and shown. A null selection, for example after the items
        /// are cleared, returns at once.
        /// </summary>
        async void Complaint_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (pkrComplaint.SelectedItem == null)
            {
                return;
            }

            var _value = string.Empty;

            // Each category text maps to one head description; if none of the three matches,
            // _value stays at its initial value and is passed on as is.
            if (pkrComplaint.SelectedItem.ToString().Equals("Reading/Billing/Meter Complaints"))
            {
                _value = _ListComplaintHeadValue.Where(temp => temp.Description.Equals("Billing and Meter Complaints")).
                    Select(temp => temp.Head.ToString()).FirstOrDefault();
            }

            if (pkrComplaint.SelectedItem.ToString().Equals("Payment Complaints"))
            {
                _value = _ListComplaintHeadValue.Where(temp => temp.Description.Equals("Payment")).
                   Select(temp => temp.Head.ToString()).FirstOrDefault();
            }
            if (pkrComplaint.SelectedItem.ToString().Equals("Supply Related Complaints"))
            {
                _value = _ListComplaintHeadValue.Where(temp => temp.Description.Equals("Supply Related Complaints")).
                    Select(temp => temp.Head.ToString()).FirstOrDefault();
            }

            // A cache hit has already filled the type list and the picker, so no request is
            // needed.
            if (CheckDBComplaintType(_value))
            {
                return;
            }

            var urlpath = "ZNotif_DDSet?$filter=PHead eq '" + _value + "'&$format=json";
            if (DashboardPage.Lang.Equals("hi"))
            {
                UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
            }

            var res = await App.SapClient.WhereAsync<ClsComplaintType>
                (URLS.ServiceNoti, urlpath, false, "d.results");

            UserDialogs.Instance.HideLoading();

            if (res.Item1 != null)
            {
                _listComplaintType = res.Item1;

                // Stored under their Head value, so CheckDBComplaintType finds them on the next
                // choice of the same category.
                dbconn.InsertAll(_listComplaintType, true);

                SetComplaintTypePicker();
            }
            else
            {
                if (DashboardPage.Lang.Equals("hi"))
                {
                    await DisplayAlert("चेतावनी", "शिकायत प्रकार उपलब्ध नहीं है।",
                        "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Complaints Type is not available",
                        "OK");
                }
            }

        }

        /// <summary>
        /// Returns true after loading the rows into the type list and refilling the picker when any
        /// stored type has the given Head; otherwise returns false and leaves the list unchanged.
        /// </summary>
        bool CheckDBComplaintType(string complaintValue)
        {
            var result = dbconn.Query<ClsComplaintType>("select * from ClsComplaintType where Head=?", complaintValue);

            if (result != null)
            {
                if (result.Count() > 0)
                {
                    _listComplaintType = result;
                    SetComplaintTypePicker();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}

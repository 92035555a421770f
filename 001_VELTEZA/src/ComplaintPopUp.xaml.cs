/*
 * Lets a user raise a complaint by picking a complaint type, then a sub-type, entering remarks and
 * posting a notification. The two sub-types that need them also take a reading, an MDI value and a
 * photo. Both pickers are filled from the local SQLite table first, and fall back to the SAP
 * service only when no matching rows exist; fetched rows are then stored. The chosen sub-type sets
 * CurrentUploadImageDecision, which controls which fields are shown, what validation() requires
 * and whether a photo is uploaded at submit. All user-facing text switches between Hindi and
 * English on DashboardPage.Lang.
 */
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Media;
using Plugin.Media.Abstractions;
using SQLite;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class ComplaintPopUp : PopupPage
    {
        /// <summary>
        /// Complaint types shown in pkrComplaintType, in the same order as the picker items. A
        /// selection is mapped back to its entry by display text (Qmartx).
        /// </summary>
        List<ClsComplaintType> _listComplaintType = new List<ClsComplaintType>();
        /// <summary>
        /// Sub-types for the chosen complaint type. At submit they are matched by Priokx text to
        /// get the Qmart and Priok values that are sent.
        /// </summary>
        List<ClsComplSubType> _listCompSubType = new List<ClsComplSubType>();
        /// <summary>
        /// Becomes Yes only for the "No Reading" and "Wrong Reading" sub-types. It drives field
        /// visibility, the extra checks in validation() and the image upload.
        /// </summary>
        public UploadImageDecision CurrentUploadImageDecision = UploadImageDecision.No;
        /// <summary>
        /// Last captured photo, set by BtnCamera_Clicked and read by ShowImage.
        /// </summary>
        MediaFile file;
        /// <summary>
        /// Photo bytes kept between capture and submit, where they are base64-encoded. They are
        /// null until a photo is shown, which validation() checks.
        /// </summary>
        byte[] resizedPhoto;
        /// <summary>
        /// Opened only by the two-argument constructor.
        /// </summary>
        SQLiteConnection dbconn;

        /// <summary>
        /// title goes to lblTitle. complaintValue is the head that filters complaint types, both
        /// locally (Head column) and remotely (PHead filter).
        /// </summary>
        public ComplaintPopUp(String title, string complaintValue)
        {
           
            InitializeComponent();
            SetUserInterface();

            // The connection must exist before GettingComplaints runs, because that method queries
            // the local table first.
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
            lblTitle.Text = title;
            // Async void: the constructor returns before the types load, and the picker fills
            // whenever the lookup finishes.
            GettingComplaints(complaintValue);
        }

        /// <summary>
        /// Builds the layout only: no connection, no title and no complaint-type load.
        /// </summary>
        public ComplaintPopUp()
        {

            InitializeComponent();
            SetUserInterface();

        }

        /// <summary>
        /// Tablets get a wider submit button and large fonts on every label and editor.
        /// </summary>
        private void SetUserInterface()
        {

            // iOS tablets also get a fixed 30-unit button height, on top of the general tablet
            // sizing below.
            if (Device.OS == TargetPlatform.iOS && Device.Idiom == TargetIdiom.Tablet)
            {
                btnSubmit.HeightRequest = 30;
            }
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                // A quarter of App.width minus 10. For example, a width of 800 gives 190.
                btnSubmit.WidthRequest = (App.width / 4) - 10;
                btnSubmit.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblCAnumnber.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblComplType.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblCa.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblComp.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblcType.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblComplSub.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblCompSybT.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblComplSubType.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblComplType.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                edtMDI.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                edtRemarks.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                edtActualReading.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                lblRemrks.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));

            }

        }


        void BtnClose_Clicked(object sender, EventArgs e)
        {
            // The pop is not awaited, so the handler returns straight away.
            Navigation.PopPopupAsync();
        }

        /// <summary>
        /// Loads complaint types cache-first. Local rows for the head win; otherwise, after a
        /// connectivity check, the service is queried and the result is stored.
        /// </summary>
        async void GettingComplaints(string complaintValue)
        {

            // A local hit has already filled the picker inside CheckDBComplaintType.
            if (CheckDBComplaintType(complaintValue))
            {
                return;
            }

            // When offline, Validation has already prompted the user and either opened settings or
            // closed the popup.
            if (!await Validation())
            {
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
            // Single quotes are doubled to escape them inside the OData string literal, so O'Neil
            // becomes O''Neil. A null complaintValue concatenates as an empty string.
            var result = await App.SapClient.WhereAsync<ClsComplaintType>(URLS.ServiceNoti, "ZNotif_DDSet?$filter=PHead eq '" + complaintValue?.Replace("'", "''") + "'&$format=json", false, "d.results");
            // Hidden before the result is checked, so the loading dialog is gone when an alert
            // appears.
            UserDialogs.Instance.HideLoading();
            if (result.Item1 != null)
            {
                _listComplaintType = result.Item1;
                // Stored in one transaction, so the next open with the same head skips the
                // network.
                dbconn.InsertAll(_listComplaintType, true);
                SetComplaintTypePicker();
            }
            else
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "शिकायत प्रकार उपलब्ध नहीं है।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Complaints Type is not available", "OK");

                }
            }
        }

        /// <summary>
        /// Returns true when connected. Offline, it asks the user and returns false either way:
        /// "Open Setting" opens the internet settings and leaves the popup up, while "No" closes
        /// the popup. Any exception also returns false.
        /// </summary>
        async Task<bool> Validation()
        {
            try
            {
                if (!CrossConnectivity.Current.IsConnected)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        if (await UserDialogs.Instance.ConfirmAsync("कृपया इंटरनेट सक्षम करें।", "चेतावनी", "सेटिंग खोलें", "नहीं"))
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                        {
                            Navigation.PopPopupAsync();
                            return false;
                        }
                    }
                    else
                    {
                        if (await UserDialogs.Instance.ConfirmAsync("Please Enable Internet", "Alert!", "Open Setting", "No"))
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return false;
                        }
                        else
                        {
                            Navigation.PopPopupAsync();
                            return false;
                        }
                    }

                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        /// <summary>
        /// Fills the picker and returns true when the local table has rows whose Head equals
        /// complaintValue. Otherwise it returns false so the caller fetches.
        /// </summary>
        bool CheckDBComplaintType(string complaintValue)
        {

            // The value is passed as a query parameter instead of being spliced into the SQL text.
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

        /// <summary>
        /// Alerts and stops when there is no camera or photo capture is unsupported; otherwise it
        /// captures and displays a photo. Exceptions are swallowed, so a failed capture leaves the
        /// earlier photo in place.
        /// </summary>
        async void BtnCamera_Clicked(object sender, EventArgs e)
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
                // The media plugin is initialised before TakePhotoAsync is called.
                await CrossMedia.Current.Initialize();

                // The result is null when the user cancels, in which case ShowImage returns
                // without touching resizedPhoto.
                file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                {
                    Directory = "Sample",
                    Name = "test.jpg",

                });
                ShowImage(file);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Copies the whole photo into memory. iOS keeps the raw bytes; other platforms resize them
        /// through ICompress with 230 and 300. The bytes are then shown in img1 and kept for
        /// upload.
        /// </summary>
        async void ShowImage(MediaFile tempfile)
        {
            if (tempfile == null)
                return;
            // Reads from the field file, which BtnCamera_Clicked assigns just before calling.
            var stream = file.GetStream();

            byte[] bytes;
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                bytes = memoryStream.ToArray();
            }
            // The source stream is disposed once its bytes are copied.
            stream.Dispose();
            if (Device.OS == TargetPlatform.iOS)
            {
                resizedPhoto = bytes;
                // The factory builds a fresh MemoryStream on every call, so the image source can
                // read the bytes more than once.
                img1.Source = ImageSource.FromStream(() => new MemoryStream(resizedPhoto));
            }
            else
            {

                resizedPhoto = await DependencyService.Get<ICompress>()
                .ResizeImage(bytes, 230, 300);
                img1.Source = ImageSource.FromStream(() => new MemoryStream(resizedPhoto));
            }
        }

        /// <summary>
        /// Rebuilds the picker items from _listComplaintType, keeping list order.
        /// </summary>
        void SetComplaintTypePicker()
        {

            pkrComplaintType.Items.Clear();
            if (_listComplaintType != null)
            {
                foreach (var item in _listComplaintType)
                {
                    // The rename is applied to the list item itself, so the later lookup by picker
                    // text still finds it. Rows are stored before this runs, so cached rows keep
                    // the original text and are renamed again on each fill.
                    if (item.Qmartx.Equals("Reading Request"))
                    {
                        item.Qmartx = "Reading Request/Wrong Reading";
                    }
                    pkrComplaintType.Items.Add(item.Qmartx);
                }
            }
        }

        /// <summary>
        /// Maps the chosen text back to its complaint type, then loads sub-types cache-first keyed
        /// by its Head and Qmart, following the same pattern as GettingComplaints.
        /// </summary>
        async void ComplaintType_SelectedIndexChanged(object sender, EventArgs e)
        {
            Picker picker = (Picker)sender;
            if (picker.SelectedItem != null)
            {
                // For the placeholder entry, the selection is cleared and the user is asked to
                // choose again.
                if (picker.SelectedItem.ToString().Equals("Choose one entry"))
                {
                    picker.SelectedItem = null;
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", "कृपया शिकायत के प्रकार का चयन करें।", "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", "Please select complaint type", "OK");
                    }
                }
                else
                {
                    // Matches on display text. When two entries share a text, the first one is
                    // used.
                    var query = (from temp in _listComplaintType
                                 where temp.Qmartx.Equals(picker.SelectedItem.ToString())
                                 select temp);

                    if (query != null)
                    {
                        // A local hit fills the sub-type picker, and no request is made.
                        if (CheckComplaintSubTypeDb(query.FirstOrDefault().Head, query.FirstOrDefault().Qmart))
                        {
                            return;
                        }

                        if (!await Validation())
                        {
                            return;
                        }
                        // Filters on both PHead and PQmart, with single quotes doubled as in the
                        // complaint-type request.
                        var url = "ZPriority_DDSet?$filter=PHead eq '" + query.FirstOrDefault().Head?.Replace("'", "''") + "' and PQmart eq '" + query.FirstOrDefault().Qmart?.Replace("'", "''") + "'&$format=json";

                        if (DashboardPage.Lang == "hi")
                        {
                            UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                        }
                        else
                        {
                            UserDialogs.Instance.ShowLoading("Please Wait..");

                        }
                        var result = await App.SapClient.
                            WhereAsync<ClsComplSubType>(URLS.ServiceNoti, url, false, "d.results");
                        UserDialogs.Instance.HideLoading();

                        if (result.Item1 != null)
                        {
                            _listCompSubType = result.Item1;
                            // Cached so a later selection with the same Qmart is served locally.
                            dbconn.InsertAll(_listCompSubType, true);
                            SetComplaintSubTypePicker();
                        }
                        else
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                await DisplayAlert("चेतावनी", "शिकायत उप-प्रकार उपलब्ध नहीं है।", "ठीक है");
                            }
                            else
                            {
                                await DisplayAlert("Alert!", "Complaint Sub Type is Not Available", "OK");
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filters the local table by qmart alone. It returns true and fills the picker when rows
        /// exist.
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
        /// Rebuilds the sub-type picker from each sub-type's Priokx text, in list order.
        /// </summary>
        void SetComplaintSubTypePicker()
        {
            pkrCompSubType.Items.Clear();
            if (_listCompSubType != null)
            {
                foreach (var item in _listCompSubType)
                {
                    pkrCompSubType.Items.Add(item.Priokx);
                }
            }
        }

        /// <summary>
        /// On a real choice, this decides whether the reading fields and photo apply, then swaps
        /// the selection grid for a summary grid.
        /// </summary>
        void ComplaintSubType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns when nothing is selected, including after the placeholder branch below
            // clears the selection.
            if (pkrCompSubType.SelectedItem == null)
            {
                return;
            }
            
            if (pkrCompSubType.SelectedItem.ToString().Equals("Choose one entry"))
            {
                pkrCompSubType.SelectedItem = null;
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया शिकायत के उप प्रकार का चयन करें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please select complaint sub type", "OK");
                }
            }
            else
            {
                // Only these two sub-types need a reading, an MDI value and a photo. Every other
                // sub-type hides those fields again.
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

            // Checked again because the placeholder branch may have cleared the selection. The
            // summary shows the CA number from preferences and both chosen texts.
            if (pkrCompSubType.SelectedItem != null)
            {
                gridSelection.IsVisible = false;
                gridInfo.IsVisible = true;
                lblCAnumnber.Text = DependencyService.Get<IPreferences>().GetCANumber();
                lblComplType.Text = pkrComplaintType.SelectedItem.ToString();
                lblComplSubType.Text = pkrCompSubType.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// The whole submit runs inside a catch-all, which hides the loading dialog and says the
        /// complaint type is not available.
        /// </summary>
        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            try
            {
                var imageUrl = string.Empty;
                // Four 100 ms scale steps give a press-and-bounce effect of about 400 ms before
                // validation.
                await btnSubmit.ScaleTo(0.90, 100, Easing.Linear);
                await btnSubmit.ScaleTo(1, 100, Easing.BounceIn);
                await btnSubmit.ScaleTo(0.99, 100, Easing.Linear);
                await btnSubmit.ScaleTo(1, 100, Easing.BounceIn);
                // validation() shows its own alert for the first missing field.
                if (!validation())
                    return;



                if (CurrentUploadImageDecision == UploadImageDecision.Yes)
                {
                    // Next(0, 9) excludes 9, so the suffix is a single digit from 0 to 8.
                    Random random = new Random();
                    var photo_randomNumber = random.Next(0, 9).ToString();
                    var mobileNumber = DependencyService.Get<IPreferences>().GetMobileNo();
                    var OsType = string.Empty;
                    if (Device.OS == TargetPlatform.iOS)
                    {
                        OsType = "iOS";
                    }
                    if (Device.OS == TargetPlatform.Android)
                    {
                        OsType = "AND";
                    }
                    // For example, mobile 9876543210 on Android with digit 4 gives "URL :
                    // 9876543210AND4".
                    var imageName = string.Format("URL : {0}{1}{2}", mobileNumber, OsType, photo_randomNumber);
                    var convertedString = Convert.ToBase64String(resizedPhoto);
                    // Only '+' is percent-encoded; '/' and '=' stay as they are. For example,
                    // "ab+c" becomes "ab%2Bc".
                    convertedString = convertedString.Replace("+", "%2B");


                    if (DashboardPage.Lang == "hi")
                    {
                        UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                    }
                    else
                    {
                        UserDialogs.Instance.ShowLoading("Please Wait..");

                    }
                    var result = await WebServices.UploadImageReadingComplaint(convertedString,imageName);
                    UserDialogs.Instance.HideLoading();
                    // Item1 is the success flag and Item2 the image URL. On failure the user is
                    // alerted and no notification is posted.
                    if (result.Item1)
                    {
                        imageUrl = result.Item2;
                    }
                    else
                    {
                        if(DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", "फोटो अपलोड असफल रहा..कृपया फिर से प्रयास करें।", "ठीक है");
                            return;
                        }
                        else
                        {
                            await DisplayAlert("Alert!", "Image Upload Failed\nPlease Try Again", "OK");
                            return;
                        }
                       
                    }
                }
                
                // Finds the chosen sub-type by its display text to supply Qmart and Priok below.
                var filterdata = _listCompSubType.Where(temp => temp.Priokx.Equals(pkrCompSubType.SelectedItem.ToString()));
                // Reading complaints pack every field into PRemark, for example "Actual
                // Reading:1200 MDI:5 Remarks:stuck URL:<imageUrl>". Other complaints send only
                // "Remarks:stuck". The remaining fields are fixed blanks or zero strings.
                var noti = new ClsNotificationPayload
                {
                    PVkont = lblCAnumnber.Text,
                    PRemark = CurrentUploadImageDecision == UploadImageDecision.Yes ?
                    string.Format("Actual Reading:{0} MDI:{1} Remarks:{2} URL:{3}", edtActualReading.Text, edtMDI.Text, edtRemarks.Text, imageUrl) :
                    string.Format("Remarks:{0}", edtRemarks.Text),
                    PQmart = filterdata.FirstOrDefault().Qmart,
                    PPriok = filterdata.FirstOrDefault().Priok,
                    PRelation = "",
                    PStartDate = "",
                    PEnddate = "",
                    PAddress = "",
                    PAdvamt = "0.000",
                    PAklasse = "", PError = "",
                    PHeadDesc = "", PMobNumber = DependencyService.Get<IPreferences>().GetMobileNo(),
                    PName = "", PName1 = "", PZzcontDemand = "0.0000000", PWert1 = "0.0000000",
                    PHead = "", PPoletype = "", PTelNumber = "", PTariftyp = "", PName2 = ""
                };
                // P_MODE is left unset on any platform other than iOS and Android.
                if (Device.OS == TargetPlatform.iOS)
                {
                    noti.P_MODE = "iOS";
                }
                if (Device.OS == TargetPlatform.Android)
                {
                    noti.P_MODE = "Android";
                }
                String json = JsonConvert.SerializeObject(noti);

                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");

                }
                // Posts the JSON to ZMCF_CREATE_NOTIFSet and reads the reply from the "d" node.
                var res = await App.SapClient.PostAsyncHttpNotifications<ResNotification>(URLS.BillDetails, "ZMCF_CREATE_NOTIFSet", json, "d");
                UserDialogs.Instance.HideLoading();
                if (res.Item1 != null)
                {
                    // When EReturn is empty, Msgtx is shown if present; otherwise nothing is
                    // shown.
                    if (string.IsNullOrEmpty(res.Item1.EReturn))
                    {
                        if (!string.IsNullOrEmpty(res.Item1.Msgtx))
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                await DisplayAlert("चेतावनी", res.Item1.Msgtx, "ठीक है");
                            }
                            else
                            {
                                await DisplayAlert("Alert!", res.Item1.Msgtx, "OK");
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            // A numeric EReturn is treated as the new notification number, for
                            // example 400012345. Text such as "Invalid CA" throws on parsing and
                            // is shown as-is, and so is a number too large for Int64.
                            Convert.ToInt64(res.Item1.EReturn);
                            if (DashboardPage.Lang == "hi")
                            {
                                await DisplayAlert("चेतावनी",
                        "नोटिफिकेशन सफलतापूर्वक बन गई है। आपकी अधिसूचना संख्या है :" + res.Item1.EReturn, "ठीक है");
                            }
                            else
                            {
                                await DisplayAlert("Alert!",
                        "Notification has been created successfully\n\nYour notification number is :" + res.Item1.EReturn, "OK");
                            }
                            
                        }
                        catch (Exception)
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                await DisplayAlert("चेतावनी", res.Item1.EReturn, "ठीक है");
                            }
                            else
                            {
                                await DisplayAlert("Alert!", res.Item1.EReturn, "OK");
                            }
                        }
                    }
                }
                else
                {
                    // When Item1 is null, Item2 carries the message shown.
                    if (DashboardPage.Lang == "hi")
                    {
                        await DisplayAlert("चेतावनी", res.Item2, "ठीक है");
                    }
                    else
                    {
                        await DisplayAlert("Alert!", res.Item2, "OK");
                    }
                }

            }
            catch (Exception)
            {
                // Closes any loading dialog left open by the call that threw.
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "शिकायत प्रकार उपलब्ध नहीं है।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "Complaints Type is not available", "OK");
                }
            }

        }

        /// <summary>
        /// Runs synchronously: alerts are not awaited, and it returns false at the first missing
        /// field. For reading complaints the order is actual reading, MDI, then photo; remarks are
        /// checked last for every complaint.
        /// </summary>
        bool validation()
        {

            if (CurrentUploadImageDecision == UploadImageDecision.Yes)
            {
                if (string.IsNullOrEmpty(edtActualReading.Text))
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        DisplayAlert("चेतावनी", "कृपया वास्तविक रीडिंग दर्ज करें", "ठीक है");
                    }
                    else
                    {
                        DisplayAlert("Alert!", "Please enter actual reading", "OK");
                    }
                    return false;
                }

                if (string.IsNullOrEmpty(edtMDI.Text))
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        DisplayAlert("चेतावनी", "कृपया एमडीआई दर्ज करें", "ठीक है");
                    }
                    else
                    {
                        DisplayAlert("Alert!", "Please enter MDI", "OK");
                    }

                    return false;
                }



                // resizedPhoto keeps any earlier capture, even if the sub-type was changed since.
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
            }

            // Remarks are required whatever the sub-type.
            if (string.IsNullOrEmpty(edtRemarks.Text))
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

            return true;

        }
    }
}

/*
 * Runs a two-step phone sign-in: the user enters a mobile number, a one-time code is requested
 * from the web service, six single-character boxes collect the code, and a verified code leads to
 * fetching the customer's accounts, a one-time device registration and a switch to the dashboard.
 * ButtonClicked requests the code, shows the confirm panel and restarts a stopwatch whose minutes
 * feed the resend gate in ResendTap_Tapped. BtnSubmit_Clicked joins the six boxes and verifies
 * them; on success it stores the number and calls GettingCANumber, which rewrites the local
 * account table and then calls SMPRegistration, which ends by replacing the main page. Every
 * user-facing message is picked in Hindi or English from DashboardPage.Lang, and each network
 * request comes after a connectivity check, either inline or through Validation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Plugin.Connectivity;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics;
using SQLite;
using System.Net.Sockets;
using System.Dynamic;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using Acr.UserDialogs;

namespace VELTEZA
{
    public partial class OtpPage : ContentPage
    {
        /// <summary>
        /// Resend gate: 0 until the first tap on the resend label, then 1 from then on; at 1 a
        /// further request is allowed only when Time shows 15 or more minutes.
        /// </summary>
        int resendCount = 0;
        /// <summary>
        /// Screen height from the platform device-size service, read only on iOS; 568 or less
        /// selects the smaller font set.
        /// </summary>
        public double H;
        /// <summary>
        /// SQLite connection from the platform ISQLite service; on this page it is used only to
        /// replace the CADetails rows.
        /// </summary>
        SQLiteConnection dbcon;
        /// <summary>
        /// Measures time since the last successful code request; ButtonClicked restarts it on each
        /// success and the timer callback stops it once it reaches 15 minutes.
        /// </summary>
        Stopwatch mStopWatch = new Stopwatch();
        /// <summary>
        /// Holds the entered code. The third box's handler appends to it, but BtnSubmit_Clicked
        /// clears it and rebuilds it from all six boxes before verifying, so only that rebuilt
        /// value is sent.
        /// </summary>
        public string otpNo = string.Empty;
        /// <summary>
        /// Whole minutes of mStopWatch as text, written every second by the timer started in
        /// ButtonClicked and parsed in ResendTap_Tapped; empty until a code request has succeeded.
        /// </summary>
        string Time = string.Empty;
        /// <summary>
        /// Set to the most recently constructed page, so code without a reference to it can still
        /// reach it, for example to call PutOTPAutomatic.
        /// </summary>
        public static OtpPage CurrentInstance;
        /// <summary>
        /// The number the current code was sent to, copied from the entry only after a successful
        /// request, so later edits to the entry do not change which number is verified.
        /// </summary>
        string mobileNumber = string.Empty;
        public OtpPage()
        {
            InitializeComponent();
            CurrentInstance = this;
            NavigationPage.SetHasNavigationBar(this, false);
            dbcon = DependencyService.Get<ISQLite>().GetConnection();
            SetUserInterface();
            // Tapping the skip label leaves sign-in through OnLabelClicked.
            labl_skip.GestureRecognizers.Add(new TapGestureRecognizer((view) =>
            {
                OnLabelClicked();
            }));

            // The next button and the resend label both end in ButtonClicked; the resend path adds
            // the 15-minute gate in front of it.
            btnNext.Clicked += ButtonClicked;

            var tap = new TapGestureRecognizer();
            lblResendSMS.GestureRecognizers.Add(tap);
            tap.Tapped += ResendTap_Tapped;
        }

        /// <summary>
        /// The first tap requests a code at once and sets the gate to 1. Later taps compare Time
        /// with 15 and either refuse with a toast or request again. ButtonClicked is async void and
        /// not awaited, so the gate is set before the request has finished.
        /// </summary>
        private void ResendTap_Tapped(object sender, EventArgs e)
        {
            if (resendCount == 0)
            {
                ButtonClicked(this, null);
            }

            if (resendCount == 1)
            {
                // Time holds whole minutes only, so 14 minutes 59 seconds still reads as 14 and
                // the tap is refused.
                if (Convert.ToInt32(Time) < 15)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        UserDialogs.Instance.Toast("कृपया 15 मिनट प्रतीक्षा करें।");
                    }
                    else
                    {
                        UserDialogs.Instance.Toast("Please wait 15 Minutes");
                    }
                    return;
                }
                else
                {
                    // Once 15 minutes have passed, this tap requests a new code and the gate stays
                    // at 1.
                    ButtonClicked(this, null);
                }
            }
            // Reached after the first tap and after an allowed later tap, never after a refused
            // one because of the return above.
            resendCount = 1;
        }

        /// <summary>
        /// Sizes text and buttons for the device. On iOS the screen height splits small screens
        /// (568 or less) from larger ones; the tablet block runs afterwards, so on an iOS tablet
        /// its named sizes replace the iOS values.
        /// </summary>
        private void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                btnSubmit.HeightRequest = 30;
                H = DependencyService.Get<IDeviceSize>().height();
                if (H <= 568)
                {
                    lblVerify.FontSize = 13;
                    lbltata.FontSize = 12;
                    lblenterPhn.FontSize = 12;
                    lblWaiting.FontSize = 12;
                    btnNext.HeightRequest = 30;
                }
                else if (H > 568)
                {
                    lblVerify.FontSize = 15;
                    lbltata.FontSize = 14;
                    lblenterPhn.FontSize = 14;
                    lblWaiting.FontSize = 14;
                    btnNext.HeightRequest = 30;
                }
            }
            // Tablets get Large named sizes for the headings and skip label and Medium for the
            // button, resend label, country code and phone entry.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblVerify.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)); ;
                lbltata.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)); ;
                lblenterPhn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)); ;
                lblWaiting.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)); ;
                labl_skip.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)); ;

                btnNext.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)); ;
                lblResendSMS.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)); ;
                lblCountyCode.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)); ;
                entryPhoneNumber.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)); ;

                btnNext.HeightRequest = 50;
                btnNext.WidthRequest = 150;
                // Half of App.width, so the entry scales with the screen.
                entryPhoneNumber.WidthRequest = App.width / 2;
            }
        }

      

        /// <summary>
        /// Fills the six boxes from a code of exactly six characters, one character each in order;
        /// a code of any other length leaves the boxes unchanged.
        /// </summary>
        public void PutOTPAutomatic(string OTP)
        {
            if (OTP.Length == 6)
            {
                edtOne.Text = OTP.Substring(0, 1);
                edtTwo.Text = OTP.Substring(1, 1);
                edtThree.Text = OTP.Substring(2, 1);
                edtfour.Text = OTP.Substring(3, 1);
                edtFive.Text = OTP.Substring(4, 1);
                edtSix.Text = OTP.Substring(5, 1);
            }
        }
        /// <summary>
        /// Requests a code for the entered number: connectivity prompt, non-empty number check,
        /// best-effort device ID, the GenerateOtp call under a loading dialog, then either the
        /// confirm panel with the timer or an alert. Any exception hides the loading dialog and
        /// shows a generic network message.
        /// </summary>
        async void ButtonClicked(object sender, EventArgs e)
        {
            try
            {
                #region <======== Internet Connection Check ========>
                // Only choosing to open settings ends the method here; answering No carries on and
                // still tries the request.
                if (!CrossConnectivity.Current.IsConnected)
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        if (await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं"))
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return;
                        }
                    }
                    else
                    {
                        if (await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No"))
                        {
                            DependencyService.Get<IPreferences>().OpenInternetSetting();
                            return;
                        }
                    }
                }
                #endregion

                // Fields Validation

                if (!validation())
                {
                    return;
                }

                // A failure reading the device ID is swallowed and the request goes out with an
                // empty value.
                var imei = string.Empty;
                try
                {
                    imei = DependencyService.Get<IDeviceImei>().GetIMEI();
                }
                catch (Exception ex)
                {
                    imei = string.Empty;
                }

                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }

                // Item1 tells success; Item2 carries the server's message, which is used only when
                // the request failed.
                var ResponseResult = await WebServices.GenerateOtp(entryPhoneNumber.Text, imei);
                UserDialogs.Instance.HideLoading();

                if (ResponseResult.Item1)
                {
                    // Capturing the number here ties verification to the number the code was
                    // actually sent to.
                    mobileNumber = entryPhoneNumber.Text;
                    // Switches from the number panel to the code panel and puts the cursor in the
                    // first box.
                    stackOtpConfirm.IsVisible = true;
                    btnNext.IsVisible = false;
                    box.IsVisible = false;
                    labl_skip.IsVisible = false;
                    stackOtpCreation.IsVisible = false;
                    edtOne.Focus();

                    // The stopwatch is restarted, so each successful request starts the 15 minutes
                    // again.
                    mStopWatch.Restart();
                    // A new timer starts on each successful request and its callback always
                    // returns true, so it keeps updating the label and Time every second for the
                    // life of the page; any earlier timers read the same stopwatch.
                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {

                        // Minutes and seconds are joined without padding: 2 minutes 5 seconds
                        // shows as 2:5.
                        labeltime.Text = mStopWatch.Elapsed.Minutes + ":" +
                                     mStopWatch.Elapsed.Seconds;

                        Time = mStopWatch.Elapsed.Minutes.ToString();
                        // Stopping at 15 minutes freezes Elapsed, so the label and Time stay at 15
                        // and the resend gate stays open until the next success restarts the
                        // stopwatch.
                        if (mStopWatch.Elapsed.TotalMinutes >= 15)
                        {
                            mStopWatch.Stop();
                        }
                        return true; // True = Repeat again, False = Stop the timer
                    });
                }
                else
                {
                    // A server message is shown as it came; with none, a fixed not-generated text
                    // is shown, taken from Strings for Hindi.
                    if (!string.IsNullOrEmpty(ResponseResult.Item2))
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", ResponseResult.Item2, "ठीक है");
                            return;
                        }
                        else
                        {
                            await DisplayAlert("Alert!", ResponseResult.Item2, "OK");
                            return;
                        }
                    }
                    else
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", Strings.OTPNotGenerated_Hin, "ठीक है");
                            return;
                        }
                        else
                        {
                            await DisplayAlert("Alert!", "OTP Not Generated", "OK");
                            return;
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "ऐप में कुछ तकनीकी / नेटवर्क समस्या है, कृपया कुछ समय बाद प्रयास करें।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "There is some technical/network issue in the app, please try after some time.", "OK");
                }
            }
        }

        /// <summary>
        /// Skips sign-in: clears the authenticated and OTP-validated flags and replaces the main
        /// page with MasterDetails. Answering No to the settings prompt still leads to the skip;
        /// only opening settings stops it.
        /// </summary>
        async void OnLabelClicked()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                if (DashboardPage.Lang == "hi")
                {
                    if (await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं"))
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return;
                    }
                }
                else
                {
                    if (await DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No"))
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return;
                    }
                }
            }

            if (DashboardPage.Lang == "hi")
            {
                UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
            }
            DependencyService.Get<IPreferences>().SetAuthenticate(false);
            DependencyService.Get<IPreferences>().SetOtpValidation(false);
            App.Current.MainPage = new MasterDetails();
            UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Each of the six boxes moves focus to the next once it holds one character, so typing
        /// runs from edtOne through edtSix without extra taps; the last box only gives up focus.
        /// </summary>
        private void EdtOne_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (edtOne.Text.Length == 1)
            {
                edtTwo.Focus();
            }
        }

        void EdtTwo_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (edtTwo.Text.Length == 1)
            {
                edtThree.Focus();
            }
        }
        void EdtThree_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (edtThree.Text.Length == 1)
            {
                otpNo += edtThree.Text;
                edtfour.Focus();
            }

        }
        void EdtFour_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (edtfour.Text.Length == 1)
            {
                edtFive.Focus();
            }

        }
        void EdtFive_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (edtFive.Text.Length == 1)
            {
                edtSix.Focus();
            }

        }
        async void EdtSix_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (edtSix.Text.Length == 1)
            {
                edtSix.Unfocus();
            }

        }
        /// <summary>
        /// Caps the phone number at ten characters by restoring the previous text whenever a change
        /// would go past it, for example pasting an 11th digit restores the 10-digit value. Any
        /// exception here is swallowed and the text is left as it was.
        /// </summary>
        void EdtMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                int maxLength = 10;
                string newValue = entryPhoneNumber.Text;
                Regex r = new Regex("^\\d{10}$");

                if (newValue.Length > maxLength)
                {
                    entryPhoneNumber.Text = e.OldTextValue;
                }
            }
            catch (Exception ex)
            {

            }

        }
        /// <summary>
        /// Only checks that a number is present; its length and digits are not checked here. The
        /// alert is started but not awaited, so false is returned at once while the alert shows.
        /// </summary>
        private bool validation()
        {
            if (string.IsNullOrEmpty(entryPhoneNumber.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया मोबाइल नंबर दर्ज करें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please Enter Mobile No.", "OK");
                }
                return false;
            }

            return true;
        }

        // Check Customer is Registered or Not on that Mobile Number by SAP
        async void GettingCANumber()
        {
            // Internet Check
            if (!await Validation())
            {
                return;
            }

            // Reached after a verified code. The OTP-validated flag is set before the account
            // lookup, so it stays set even if the lookup finds no customer.
            DependencyService.Get<IPreferences>().SetOtpValidation(true);

            // Getting Mobile Number From SharedPreference

            var MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();

            if (DashboardPage.Lang == "hi")
            {
                UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else
            {
                UserDialogs.Instance.ShowLoading("Please Wait..");
            }
            // Looks up accounts by the number saved in preferences, which BtnSubmit_Clicked stored
            // just before calling this method.
            var Customer = await WebServices.GettingCA(MobileNo, "");
            UserDialogs.Instance.HideLoading();

            // Get CA List For Database
            var CANumberList = new List<CADetails>();
            // Each returned string containing '#' is split into account, name and address, and
            // strings without '#' are skipped. Only the digits of the first part are kept:
            // 'CA-0012 3#Name#Addr' gives account 00123. At least three parts are expected.
            if (Customer != null)
            {
                foreach (var aString in Customer.@string)
                {
                    if (aString.Contains("#"))
                    {
                        string[] CAList = aString.Split('#');

                        var caAccount = CAList[0];
                        var CANumber = new StringBuilder();

                        for (int i = 0; i < CAList[0].Length; i++)
                        {
                            if (char.IsDigit(caAccount[i]))
                            {
                                CANumber.Append(caAccount[i]);
                            }
                        }

                        CANumberList.Add(new CADetails { CANumber = CANumber.ToString(), Name = CAList[1], Address = CAList[2] });
                    }
                }

                // The table is emptied first, so after a non-null answer it holds exactly this
                // answer's accounts, none if no string matched the format.
                dbcon.DeleteAll<CADetails>();
                dbcon.InsertAll(CANumberList);
                DependencyService.Get<IPreferences>().SetAuthenticate(true);
            }
            else
            {
                // A null answer marks the user unauthenticated but keeps any stored account rows.
                DependencyService.Get<IPreferences>().SetAuthenticate(false);
            }

            // Registration and the move to the dashboard follow whether or not a customer was
            // found; SMPRegistration is async void and not awaited.
            SMPRegistration();
        }
        // After Fetching CA Number Fields Navigate To Dashboard Page
        private void NavigateToDashboard()
        {
            // Replacing the application's main page ends the sign-in flow.
            Application.Current.MainPage = new MasterDetails();

        }

        // SMP Registration Method
        async void SMPRegistration()
        {
            // Exceptions from the credential fetch, from Base64 decoding (FormatException on bad
            // input) or from authentication all land in the catch below.
            try
            {
                if (!await Validation())
                {
                    return;
                }

                // Registration happens only when the device is not already registered; the move to
                // the dashboard happens either way.
                if (!DependencyService.Get<IPreferences>().GetSMPRegistration())
                {
                    string rPIId = string.Empty;
                    string rPIPasswd = string.Empty;

                    if (DashboardPage.Lang == "hi")
                    {
                        UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                    }
                    else
                    {
                        UserDialogs.Instance.ShowLoading("Please Wait..");
                    }

                    // The service returns ID and password Base64-encoded; an empty ID counts as
                    // failure, shows an alert and returns without moving to the dashboard.
                    Tuple<string, string> IdPassword = await WebServices.GetIDPwd();

                    if (!string.IsNullOrEmpty(IdPassword.Item1))
                    {
                        rPIId = Base64Decode(IdPassword.Item1);
                        rPIPasswd = Base64Decode(IdPassword.Item2);
                    }
                    else
                    {
                        UserDialogs.Instance.HideLoading();
                        if (DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", "क्षमा करें, कुछ गलत हो गया", "ठीक है");
                            return;
                        }
                        else
                        {
                            await DisplayAlert("Alert!", "Sorry, Something Went Wrong", "OK");
                            return;
                        }

                    }

                    var MobileNumber = DependencyService.Get<IPreferences>().GetMobileNo();
                    // The decoded credentials and the saved mobile number register the device.
                    // True sets both the registration and credentials flags; false clears only the
                    // registration flag, so the next run of this method tries again.
                    var result = await App.SapClient.AuthenticateAsyncHttpClient(rPIId, rPIPasswd, MobileNumber);
                    UserDialogs.Instance.HideLoading();

                    if (result)
                    {
                        DependencyService.Get<IPreferences>().SetSMPRegistration(true);
                        DependencyService.Get<IPreferences>().PutCredentialsFlag(true);
                    }
                    else
                    {
                        DependencyService.Get<IPreferences>().SetSMPRegistration(false);
                    }
                }

                // Reached whether or not the device registration succeeded.
                NavigateToDashboard();
            }
            catch (Exception ex)
            {
                // A failure here hides the loading dialog and says so. The page stays where it is.
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "ऐप में कुछ तकनीकी / नेटवर्क समस्या है, कृपया कुछ समय बाद प्रयास करें।", "ठीक है");
                }
                else
                {
                    await DisplayAlert("Alert!", "There is some technical/network issue in the app, please try after some time.", "OK");
                }
            }
        }

        /// <summary>
        /// Decodes Base64 to bytes and reads them as UTF-8 text, for example 'aGk=' gives 'hi'.
        /// Input that is not valid Base64 throws FormatException.
        /// </summary>
        public static string Base64Decode(string base64EncodedData)
        {
            var base64EncodedBytes = Convert.FromBase64String(base64EncodedData);
            return Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Count());
        }

        #region <======== Validation And Verify OTP ========>

        // Button Clicked Method

        async void BtnSubmit_Clicked(object sender, EventArgs e)
        {
            // OTP Validation

            if (!OTPValidation())
            {
                return;
            }

            // OTPValidation has already rejected an empty box; this test also rejects a box
            // holding more than one character. The joined code and the captured mobileNumber go to
            // VerifyOtp.
            if (edtOne.Text.Length == 1 && edtTwo.Text.Length == 1 && edtThree.Text.Length == 1 && edtfour.Text.Length == 1 && edtFive.Text.Length == 1 && edtSix.Text.Length == 1)
            {

                var Mobno = mobileNumber;


                edtSix.Unfocus();
                otpNo = string.Empty;
                // Cleared and rebuilt from all six boxes in order, e.g. 1,2,3,4,5,6 gives
                // '123456'.
                otpNo = edtOne.Text + edtTwo.Text + edtThree.Text + edtfour.Text + edtFive.Text + edtSix.Text;
                // The connectivity check runs after the code is built; answering No to the
                // settings prompt still sends it.
                if (!await Validation())
                {
                    return;
                }
                //Verrify Otp

                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("OTP सत्यापित कर रहा है ..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Verifying OTP..");
                }
                var OTPResponse = await WebServices.VerifyOtp(otpNo, Mobno, "");
                UserDialogs.Instance.HideLoading();
                // An empty or null reply ends the method with no message, the loading dialog
                // already hidden.
                if (!string.IsNullOrEmpty(OTPResponse))
                {
                    // Any reply containing the text TRUE counts as success and starts
                    // GettingCANumber without awaiting it; any other reply is shown to the user as
                    // the reason.
                    if (OTPResponse.Contains("TRUE"))
                    {
                        // Save Mobile No In Preference
                        DependencyService.Get<IPreferences>().SetMobileNo(this.mobileNumber);
                        // Getting CA Number From SAP
                        GettingCANumber();
                    }
                    else
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            await DisplayAlert("चेतावनी", OTPResponse, "ठीक है");
                            return;
                        }
                        else
                        {
                            await DisplayAlert("Alert!", OTPResponse, "OK");
                            return;
                        }
                    }
                }
            }
            else
            {
                if (DashboardPage.Lang == "hi")
                {
                    await DisplayAlert("चेतावनी", "कृपया वैध ओटीपी दर्ज करें", "ठीक है");
                    return;
                }
                else
                {
                    await DisplayAlert("Alert!", "Please enter valid otp", "OK");
                    return;
                }

            }
        }

        /// <summary>
        /// Checks the six boxes in order and stops at the first empty one, showing one alert (not
        /// awaited) and returning false; true means every box has some text, not that each holds a
        /// single character.
        /// </summary>
        private bool OTPValidation()
        {
            if (string.IsNullOrEmpty(edtOne.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया वैध ओटीपी दर्ज करें", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter valid otp", "OK");
                }
                return false;
            }
            if (string.IsNullOrEmpty(edtTwo.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया वैध ओटीपी दर्ज करें", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter valid otp", "OK");
                }
                return false;
            }
            if (string.IsNullOrEmpty(edtThree.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया वैध ओटीपी दर्ज करें", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter valid otp", "OK");
                }
                return false;
            }
            if (string.IsNullOrEmpty(edtfour.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया वैध ओटीपी दर्ज करें", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter valid otp", "OK");
                }
                return false;
            }
            if (string.IsNullOrEmpty(edtFive.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया वैध ओटीपी दर्ज करें", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter valid otp", "OK");
                }
                return false;
            }
            if (string.IsNullOrEmpty(edtSix.Text))
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया वैध ओटीपी दर्ज करें", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please enter valid otp", "OK");
                }
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Shared connectivity gate for the async steps: true when connected, and also when the
        /// user answers No to the settings prompt; false only after the user chooses to open
        /// settings.
        /// </summary>
        async Task<bool> Validation()
        {
            #region <======== Internet Connection Check ========>
            if (!CrossConnectivity.Current.IsConnected)
            {
                if (DashboardPage.Lang == "hi")
                {
                    if (await DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं"))
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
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
                }
            }
            #endregion
            return true;
        }
    }
}

/*
 * Sets up the app at launch and holds app-wide state and text. The App constructor first creates
 * the shared client from ApplicationSettings. It then copies any stored user's credentials from
 * SQLHelper onto static properties of SAPClientHelper, and reads two preference flags to choose
 * the first page. The lifecycle overrides keep Strings.CurrentAppState in step with foreground and
 * background. Strings gathers static fields shared across pages, plus const English messages whose
 * Hindi counterparts carry a _Hin suffix. ThroughCAView loads a web page addressed by a token
 * derived from the saved CA number and shows a loading label while its web view navigates.
 */
using System;
using Xamarin.Forms;
[assembly: Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]

namespace VELTEZA
{
    /// <summary>
    /// The app: the login page until a mobile number is verified, then the menu shell. Its statics
    /// hold the screen size, the banner pop-up state, the language and the SMP client.
    /// </summary>
    public class App : Application
    {
        public static double width;
        public static double height;
        /// <summary>
        /// Starts as an empty string, not null, so callers can compare against it without a null
        /// check.
        /// </summary>
        public static string closedPopup = "";
        public static bool IsClosable;
        /// <summary>
        /// Empty until a culture is assigned; like closedPopup it is never null at start.
        /// </summary>
        public static string CultureCode = "";
        /// <summary>
        /// The static initializer builds this one client before any App instance exists, and the
        /// whole process shares it; the constructor only calls Create on it.
        /// </summary>
        public static SAPClientHelper SapClient = new SAPClientHelper();

        /// <summary>
        /// Sets up the client, restores saved credentials and picks the first page; every step runs
        /// synchronously before the first page is shown.
        /// </summary>
        public App()
        {
            // The client is created with host, application and security profile before any
            // credentials are set. The credentials below go onto static properties of
            // SAPClientHelper, not onto the SapClient instance.
            SapClient.Create(ApplicationSettings.HOST, ApplicationSettings.Application, ApplicationSettings.SecurityProfile);
            UserDetails user = SQLHelper.GetDetail();
            // With no stored detail, Username, Password and APPCID keep whatever values they
            // already hold, so nothing is cleared here.
            if (user != null)
            {
                SAPClientHelper.Username = user.UserName;
                SAPClientHelper.Password = user.Password;
                SAPClientHelper.APPCID = user.APPCID;
            }
            IPreferences preferences = DependencyService.Get<IPreferences>();
            // Both flags must be true to skip the OTP page. For example, OTP validated but
            // authentication false still shows OtpPage, and because && short-circuits,
            // GetAuthentication is not called when GetOTPValidation returns false.
            if (preferences.GetOTPValidation() && preferences.GetAuthentication())
            {
                MainPage = new MasterDetails();
            }
            else
            {
                MainPage = new OtpPage();
            }
        }

        /// <summary>
        /// Xamarin.Forms calls this once when the app starts, moving the state off its initial
        /// Close value.
        /// </summary>
        protected override void OnStart()
        {
            Strings.CurrentAppState = AppState.Foreground;
        }

        /// <summary>
        /// Called when the app goes to the background, so code that checks CurrentAppState can tell
        /// it is not visible.
        /// </summary>
        protected override void OnSleep()
        {
            Strings.CurrentAppState = AppState.Background;
        }

        /// <summary>
        /// Called when the app returns from the background; it restores the same Foreground value
        /// that OnStart sets.
        /// </summary>
        protected override void OnResume()
        {
            Strings.CurrentAppState = AppState.Foreground;
        }
    }

    /// <summary>
    /// Shared mutable statics plus const message text. Consts are copied into every caller at
    /// compile time, so changing a value means rebuilding the code that uses it.
    /// </summary>
    public class Strings
    {
        /// <summary>
        /// Begins as PageEnum.None, so code reading it can tell that no start page has been chosen
        /// yet.
        /// </summary>
        public static PageEnum CurrentStartPage = PageEnum.None;
        /// <summary>
        /// Empty rather than null until a token is stored.
        /// </summary>
        public static string FCMToken = string.Empty;
        /// <summary>
        /// BackPage and BackPage_Hin form a pair of English and Hindi values; both start empty.
        /// </summary>
        public static string BackPage = "";

        /// <summary>
        /// A CA number shared across pages as a string. It starts empty, not null, and is not
        /// parsed here.
        /// </summary>
        public static string CANumberGlob = "";
        public static string BackPage_Hin = "";

        /// <summary>
        /// Starts at Close; only the App lifecycle overrides above move it to Foreground or
        /// Background.
        /// </summary>
        public static AppState CurrentAppState = AppState.Close;

        /// <summary>
        /// Each message with a _Hin suffix is the Hindi text for the English constant of the same
        /// base name, so a caller picks one of the pair by language.
        /// </summary>
        public const string YourPremiseisNotEquippedWithSmartMeter_Hin = "आपका परिसर में स्मार्ट मीटर नहीं है";
        public const string YourPremiseisNotEquippedWithSmartMeter = "Smart Meter is not currently installed against this CA number";
        public const string ALERT = "Alert!";
        public const string DoYouStillWantToCreateaComplaint = "Do you still want to create a complaint";
        public const string PleaseWait = "Please Wait..";
        public const string InternetWRN = "Please Enable Internet";
        public const string OPEN_SETTING = "Open Setting";
        public const string Yes = "Yes";
        public const string NO = "No";
        public const string GPS_WRN = "Please Enable GPS";
        public const string Exit_msg = "Are You Sure Want to Exit?";
        public const string Ok = "OK";
        public const string Enter_CA = "Please Enter CA Number";
        public const string ValidEnter_CA = "Please enter valid CA number";
        public const string Bill_History_ErrorMsg = "Bill History Fetching Problem";
        public const string Payment_History_Error_Msg = "Payment History Fetching Problem";
        public const string Consumption_History_error_msg = "Consumption History Fetching Problem";
        public const string Meter_error_msg = "Meter Number Fetching Problem";
        public const string Mobile_nu_error = "Please Enter Mobile No.";
        public const string feedback_alert = "Please select feedback type";
        public const string CA_alert = "Please select ca number";
        public const string feedback_select_img = "Please give rating";
        public const string email_alert = "Please enter email id";
        public const string EnterValidEmailId = "Enter valid email id";
        public const string CommingSoon = "Comming Soon..";
        public const string GettingCurrentLOcation = "Getting Current Location";
        public const string ErrorLocationMsg = "Current Location Not Available";
        public const string CAnumber_NotAvail = "CA number not available";
        /// <summary>
        /// Offset added to the numeric CA number (and, for the My Account portal, the mobile number)
        /// where it goes into a link or the map token. For example, CA "1000000" gives 1000000 +
        /// (-52229) = 947771.
        /// </summary>
        public const int EncyNumber = -52229;
        /// <summary>
        /// An offset of zero leaves the number unchanged: CA 1000000 plus 0 stays 1000000.
        /// </summary>
        public const int EncyNumber_test = 0;
        public const string compl_alert = "Please Select Complaint";
        public const string complType_alert = "Please select complaint type";
        public const string CompSubType_alert = "Please select complaint sub type";
        public const string Remark_alert = "Please enter remarks";
        public const string AppVersionAlert = "Please update app.. new version is available";
        public const string DataNotAvaliable = "Data Not Avaliable";
        public const string PleaseEnterAddressorLandmark = "Please Enter Address or Landmark";
        public const string PleaseSelectPoleType = "Please select pole type";
        public const string PleaseSelectPoleNumber = "Please select pole number";
        public const string ComplaintPostedFailedPleaseTryAgain = "Complaint Posted Failed.. Please Try Again";
        public const string PoleNumberisNotAvailable = "Pole Number is Not Available.";
        public const string PleaseSelectDateorMonthCheckbox = "Please Select Date or Month Checkbox";
        public const string PleaseSelectDailyorMonthlyConsumption = "Please select Half Hourly or Daily Consumption";
        public const string Confirm = "Confirm";
        public const string PleaseEnterDescription = "Please Enter Description";
        public const string IssuePostedFailed = "Issue Posted Failed.";
        public const string IssuePostedSucessfully = "Issue Posted Sucessfully.";
        public const string PhotosNotSupported = "Photos Not Supported";
        public const string PermissionNotGrantedtoPhotos = ":( Permission not granted to photos.";
        public const string ImagesSizeShouldBeLessthan2MB = "Image size should be less than 2 MB";
        public const string YouCannotAddMoreimages = "You can not add More images";
        public const string PleaseEnteryourEmployeeId = "Please enter your employee id.";
        public const string ComplaintSubTypeisNotAvailable = "Complaint Sub Type is Not Available";
        public const string ComplaintsTypeisnotavailable = "Complaints Type is not available";
        /// <summary>
        /// The \n in this and similar messages splits the text across lines in the dialog that
        /// shows it.
        /// </summary>
        public const string ImageUploadFailedPleaseTryAgain = "Image Upload Failed\nPlease Try Again";
        /// <summary>
        /// Ends in a colon with no trailing space, so any text appended to it follows the colon
        /// directly.
        /// </summary>
        public const string Notificationhasbeencreatedsuccessfully = "Notification has been created successfully\n\nYour notification number is :";
        public const string NoCameraAvailable = ":(No camera available.";
        /// <summary>
        /// Holds the same text as ALERT, and NoCamera_Hin likewise matches ALERT_Hin.
        /// </summary>
        public const string NoCamera = "Alert!";
        public const string DoYouWantToClearAlerts = "Do You Want To Clear Alerts";
        public const string NoOutstandingAmount = "No Outstanding Amount";
        public const string ConnectionFailed = "Connection Failed";
        public const string SomethingWentWrongPleasetryagain = "Something Went Wrong \nPlease try again.";
        public const string AlreadyFetched = "Already Fetched";
        public const string NoDataFound = "No Data Found";
        public const string InvalidEmployeeID = "Invalid Employee ID";
        public const string Somethingwentwrong = "Sorry, Something Went Wrong";
        public const string ThankYouForYourFeedback = "Thank You For Your Feedback";
        public const string YourEmailIDisNotAvailable = "Your Email ID is Not Available\n Please Update";
        public const string EmailSendingProblem = "E-mail Sending Problem";
        public const string OutstandingDetailsNotFound = "Outstanding Details Not Found";
        public const string CurrentlyProfileNotAvailable = "Currently Profile Not Available";
        public const string PleaseEnterActualReading = "Please enter actual reading";
        public const string PleaseEnterNotificationNumber = "Please enter notification number";
        public const string PleaseEnterMDI = "Please enter MDI";
        public const string PleaseCaptureImage = "Please Capture Image";
        public const string OTPNotGenerated = "OTP Not Generated";
        public const string PleaseEnterValidOtp = "Please enter valid otp";
        public const string SomeTechnicalNetworkIssue = "There is some technical/network issue in the app, please try after some time.";
        public const string ProblemtogetOutageInformation = "There is Some Problem to get Outage Information";
        public const string DoYouWantDeleteImage = "Do you want delete image";
        public const string GettingBillHistory = "Getting Bill History..";
        public const string GettingConsumptionDetails = "Getting Consumption Details..";
        public const string DataNotAvailable = "Data Not Available";
        public const string PleaseWaitUpdatingEmail = "Please Wait.. \n Updating Email";
        public const string VerifyingOTP = "Verifying OTP..";
        public const string UserProfileLoading = "User Profile Loading..";
        public const string GettingMeterNumbers = "Getting Meter Numbers";
        public const string ThereIsNoPowerInfoForThisCAnumber = "There is no power info for this CA number";
        public const string Orientationforhouse = "Orientation for house surrounding landscape has a large effect on energy consumption.";
        public const string COMPUTERSAndLAPTOP = "COMPUTERS & LAPTOP";
        public const string LIGHTSAndBULB = "LIGHTS & BULB";
        public const string HOMEAPPLIANCE = "HOME APPLIANCE";
        public const string SURROUNDINGS = "SURROUNDINGS";
        public const string BILLPAY = "BILL PAY";
        public const string PrepaidBill = "PREPAID ONLINE REQUEST";
        public const string PAYDEMANDNOTE = "PAY DEMAND NOTE";
        public const string ENERGYINSTALLMENT = "ENERGY INSTALLMENT";
        public const string DOMESTICCONNECTION = "DOMESTIC CONNECTION";
        public const string NONDOMESTICCONNECTION = "NON DOMESTIC CONNECTION";
        public const string INDUSTRIALCONNECTION = "INDUSTRIAL CONNECTION";
        public const string OTHERS = "OTHERS";
        public const string NameandCategoryChange = "Name & Category Change";
        public const string Metering = "Metering";
        public const string Reading = "Reading";
        public const string Billing = "Billing";
        public const string Payment = "Payment";
        public const string DisconnectionAndRecovery = "Disconnection & Recovery";
        public const string PowerSupply = "Power Supply";
        public const string StreetLighting = "Street Lighting";
        public const string Theft = "Theft";
        public const string Website = "Website";
        public const string Others = "Others";
        public const string AppRelated = "App Related";
        public const string NewConnection = "New Connection";
        public const string SelfReading = "Self Reading";
        public const string ComplaintHandling = "Complaint Handling";
        public const string ValueAddedServices = "Value Added Services";
        /// <summary>
        /// These eight pole-type values equal their own identifiers; their Hindi display labels are
        /// the matching _Hin constants further down.
        /// </summary>
        public const string PCC_LED = "PCC_LED";
        public const string PCC_NonLED = "PCC_NonLED";
        public const string IRON_LED = "IRON_LED";
        public const string IRON_NonLED = "IRON_NonLED";
        public const string Semi_High_MastLED = "Semi_High_MastLED";
        public const string Semi_High_MastNonLED = "Semi_High_MastNonLED";
        public const string High_MastLED = "High_MastLED";
        public const string High_MastNonLED = "High_MastNonLED";
        public const string InstallSamvaad = "To use this feature, you need to install IXVERA Samvaad app. Do you want to proceed to Google Play Store to download the app?";
        public const string InstallSamvaadHin = "इस सुविधा का उपयोग करने के लिए, आपको IXVERA Samvaad ऐप इंस्टॉल करना होगा। क्या आप ऐप डाउनलोड करने के लिए Google Play Store पर आगे बढ़ना चाहते हैं?";

        /// <summary>
        /// From here on, the constants are Hindi counterparts, each named after its English
        /// constant with the _Hin suffix added.
        /// </summary>
        public const string DoYouStillWantToCreateaComplaint_Hin = "क्या आप अभी भी एक शिकायत बनाना चाहते हैं";
        public const string PoleNumberisNotAvailable_Hin = "पोल संख्या उपलब्ध नहीं है।";
        public const string PleaseSelectDateorMonthCheckbox_Hin = "कृपया दिनांक या महीना चेक बॉक्स में चुनें।";
        public const string PleaseSelectDailyorMonthlyConsumption_Hin = "कृपया आधा घंटा या दैनिक उपभोग चुनें।";
        public const string Confirm_Hin = "पुष्टि करें";
        public const string PleaseEnterDescription_Hin = "कृपया विवरण दर्ज करें।";
        public const string IssuePostedFailed_Hin = "समस्या दर्ज असफल हुआ";
        public const string IssuePostedSucessfully_Hin = "समस्या सफलतापूर्वक दर्ज हुआ";
        public const string PhotosNotSupported_Hin = "तस्वीरें सपोर्ट नहीं हो रही हैं";
        public const string PermissionNotGrantedtoPhotos_Hin = ":( तस्वीरों को अनुमति नहीं है।";
        public const string ImagesSizeShouldBeLessthan2MB_Hin = "छवि का आकार 2 एमबी से कम होना चाहिए";
        public const string YouCannotAddMoreimages_Hin = "आप अधिक फोटोज नहीं जोड़ सकते।";
        public const string PleaseEnteryourEmployeeId_Hin = "कृपया अपनी कर्मचारी आईडी दर्ज करें।";
        public const string ComplaintSubTypeisNotAvailable_Hin = "शिकायत उप-प्रकार उपलब्ध नहीं है।";
        public const string ComplaintsTypeisnotavailable_Hin = "शिकायत प्रकार उपलब्ध नहीं है।";
        public const string ImageUploadFailedPleaseTryAgain_Hin = "फोटो अपलोड असफल रहा..कृपया फिर से प्रयास करें।";
        public const string Notificationhasbeencreatedsuccessfully_Hin = "नोटिफिकेशन सफलतापूर्वक बन गई है। आपकी अधिसूचना संख्या है :";
        public const string NoCameraAvailable_Hin = ":(कोई कैमरा उपलब्ध नहीं है।";
        public const string NoCamera_Hin = "चेतावनी";
        public const string NoOutstandingAmount_Hin = "कोई बकाया राशि नहीं हैं";
        public const string ConnectionFailed_Hin = "कनेक्शन विफल";
        public const string SomethingWentWrongPleasetryagain_Hin = "कुछ गलत हो गया। कृपया पुन: प्रयास करें।";
        public const string AlreadyFetched_Hin = "पहले ही प्राप्त हो गया";
        public const string NoDataFound_Hin = "कोई डेटा नहीं मिला";
        public const string InvalidEmployeeID_Hin = "अमान्य कर्मचारी आईडी";
        public const string Somethingwentwrong_Hin = "क्षमा करें, कुछ गलत हो गया";
        public const string ThankYouForYourFeedback_Hin = "आपकी प्रतिक्रिया के लिए आपका धन्यवाद";
        public const string YourEmailIDisNotAvailable_Hin = "आपकी ईमेल आईडी उपलब्ध नहीं है .. कृपया अपडेट करें";
        public const string EmailSendingProblem_Hin = "ई-मेल भेजने की समस्या";
        public const string OutstandingDetailsNotFound_Hin = "बकाया विवरण नहीं मिला";
        public const string CurrentlyProfileNotAvailable_Hin = "वर्तमान में प्रोफ़ाइल उपलब्ध नहीं है";
        public const string PleaseEnterActualReading_Hin = "कृपया वास्तविक रीडिंग दर्ज करें";
        public const string PleaseEnterNotificationNumber_Hin = "कृपया नोटिफिकेशन संख्या दर्ज करें";
        public const string PleaseEnterMDI_Hin = "कृपया एमडीआई दर्ज करें";
        public const string PleaseCaptureImage_Hin = "कृपया फोटो डालें " ;
        public const string OTPNotGenerated_Hin = "ओटीपी जनरेट नहीं हुआ";
        public const string PleaseEnterValidOtp_Hin = "कृपया वैध ओटीपी दर्ज करें";
        public const string SomeTechnicalNetworkIssue_Hin = "ऐप में कुछ तकनीकी / नेटवर्क समस्या है, कृपया कुछ समय बाद प्रयास करें।";
        public const string ProblemtogetOutageInformation_Hin = "आउटेज सूचना प्राप्त करने के लिए कुछ समस्या है";
        public const string DoYouWantDeleteImage_Hin = "क्या आप तस्वीर हटाना चाहते हैं";
        public const string VerifyingOTP_Hin = "OTP सत्यापित कर रहा है ..";
        public const string ComplaintPostedFailedPleaseTryAgain_Hin = "शिकायत दर्ज करने में विफल .. कृपया फिर से कोशिश करें";
        public const string PleaseSelectPoleType_Hin = "कृपया पोल प्रकार चुनें।";
        public const string PleaseSelectPoleNumber_Hin = "कृपया पोल नंबर चुनें।";
        public const string ValidEnter_CA_Hin = "कृपया मान्य CA नंबर दर्ज करें।";
        public const string EnterValidEmailId_Hin = "मान्य ईमेल आईडी दर्ज करें।";
        public const string compl_alert_Hin = "कृपया शिकायत का चयन करें।";
        public const string DataNotAvaliable_Hin = "डेटा उपलब्ध नहीं है।";
        public const string PleaseEnterAddressorLandmark_Hin = "कृपया पता या लैंडमार्क दर्ज करें।";
        public const string Orientationforhouse_Hin = "घर के आसपास के परिदृश्य के लिए अभिविन्यास ऊर्जा की खपत पर एक बड़ा प्रभाव है।";
        public const string NameandCategoryChange_Hin = "नाम और केटेगरी चेंज";
        public const string Metering_Hin = "मीटरिंग";
        public const string Reading_Hin = "रीडिंग";
        public const string Billing_Hin = "बिलिंग";
        public const string Payment_Hin = "भुगतान";
        public const string DisconnectionAndRecovery_Hin = "डिस्कनेक्शन और रिकवरी";
        public const string PowerSupply_Hin = "बिजली की आपूर्ति";
        public const string StreetLighting_Hin = "स्ट्रीट लाइटिंग";
        public const string Theft_Hin = "चोरी";
        public const string Website_Hin = "वेबसाइट";
        public const string Others_Hin = "अन्य";
        public const string AppRelated_Hin = "ऐप संबंधी";
        public const string NewConnection_Hin = "नया कनेक्शन";
        public const string SelfReading_Hin = "सेल्फ रीडिंग";
        public const string ComplaintHandling_Hin = "शिकायत संभालना";
        public const string ValueAddedServices_Hin = "मूल्य वर्धित सेवाएं";
        public const string Yes_Hin = "हाँ";
        public const string PCC_LED_Hin = "पीसीसी एलईडी";
        public const string PCC_NonLED_Hin = "पीसीसी नॉन-एलईडी";
        public const string IRON_LED_Hin = "आयरन एलईडी";
        public const string IRON_NonLED_Hin = "आयरन नॉन-एलईडी";
        public const string Semi_High_MastLED_Hin = "सेमी हाई मास्ट-एलईडी";
        public const string Semi_High_MastNonLED_Hin = "सेमी हाई मास्टनॉन-एलईडी";
        public const string High_MastLED_Hin = "हाई मास्ट-एलईडी";
        public const string High_MastNonLED_Hin = "हाई मास्ट- नॉन-एलईडी";
        public const string DoYouWantToClearAlerts_Hin = "क्या आप अलर्ट साफ़ करना चाहते हैं।";
        public const string GettingMeterNumbers_Hin = "मीटर नंबर प्राप्त कर रहा है..";
        public const string UserProfileLoading_Hin = "उपयोगकर्ता प्रोफ़ाइल लोड हो रहा है..";
        public const string PleaseWaitUpdatingEmail_Hin = "कृपया प्रतीक्षा करें.. ईमेल अपडेट कर रहा है।";
        public const string DataNotAvailable_Hin = "डेटा उपलब्ध नहीं है।";
        public const string GettingConsumptionDetails_Hin = "उपभोग विवरण प्राप्त कर रहा है..";
        public const string GettingBillHistory_Hin = "बिल इतिहास प्राप्त कर रहा है..";
        public const string ALERT_Hin = "चेतावनी";
        public const string PleaseWait_Hin = "कृपया प्रतीक्षा करें..";
        public const string InternetWRN_Hin = "कृपया इंटरनेट सक्षम करें।";
        public const string OPEN_SETTING_Hin = "सेटिंग खोलें";
        public const string NO_Hin = "नहीं";
        public const string GPS_WRN_Hin = "कृपया GPS सक्षम करें।";
        public const string Exit_msg_Hin = "क्या बाहर जाना चाहते हो";
        public const string Ok_Hin = "ठीक है";
        public const string Enter_CA_Hin = "कृपया CA नंबर दर्ज करें";
        public const string Bill_History_ErrorMsg_Hin = "बिल इतिहास प्राप्ति की समस्या हो रही है।";
        public const string Payment_History_Error_Msg_Hin = "भुगतान इतिहास प्राप्ति की समस्या हो रही है।";
        public const string Consumption_History_error_msg_Hin = "खपत इतिहास प्राप्ति समस्या हो रही है।";
        public const string Meter_error_msg_Hin = "मीटर नंबर प्राप्ति की समस्या हो रही है।";
        public const string Mobile_nu_error_Hin = "कृपया मोबाइल नंबर दर्ज करें।";
        public const string feedback_alert_Hin = "कृपया प्रतिक्रिया के प्रकार को चुनें।";
        public const string CA_alert_Hin = "कृपया सीए नंबर चुनें।";
        public const string feedback_select_img_Hin = "कृपया रेटिंग दें।";
        public const string email_alert_Hin = "कृपया ईमेल आईडी दर्ज करें।";
        public const string CommingSoon_Hin = "जल्द आ रहा है..";
        public const string GettingCurrentLOcation_Hin = "वर्तमान स्थान प्राप्त कर रहा है।";
        public const string ErrorLocationMsg_Hin = "वर्तमान स्थान उपलब्ध नहीं है।";
        public const string CAnumber_NotAvail_Hin = "सीए नंबर उपलब्ध नहीं है।";
        /// <summary>
        /// Has the same value as EncyNumber, so the token is identical in both languages;
        /// GetMapThroughCA uses EncyNumber for both the Hindi and the English link.
        /// </summary>
        public const int EncyNumber_Hin = -52229;
        public const string complType_alert_Hin = "कृपया शिकायत के प्रकार का चयन करें।";
        public const string CompSubType_alert_Hin = "कृपया शिकायत के उप प्रकार का चयन करें।";
        public const string Remark_alert_Hin = "कृपया टिप्पणी दर्ज करें।";
        public const string AppVersionAlert_Hin = "कृपया एप्लिकेशन अपडेट करें .. नया संस्करण उपलब्ध है।";
        public const string DOMESTICCONNECTION_Hin = "घरेलू कनेक्शन";
        public const string NONDOMESTICCONNECTION_Hin = "गैर घरेलू कनेक्शन";
        public const string INDUSTRIALCONNECTION_Hin = "औद्योगिक कनेक्शन";
        public const string OTHERS_Hin = "अन्य";
        public const string COMPUTERSAndLAPTOP_Hin = "कंप्यूटर और लैपटॉप";
        public const string LIGHTSAndBULB_Hin = "लाइट्स और बल्ब";
        public const string HOMEAPPLIANCE_Hin = "घरेलू उपकरण";
        public const string SURROUNDINGS_Hin = "परिवेश";
        public const string BILLPAY_Hin = "बिल का भुगतान";
        public const string PrepaidBill_Hin = "प्रीपेड ऑनलाइन अनुरोध";
        public const string PAYDEMANDNOTE_Hin = "पै डेमन्ड नोट";
        public const string ENERGYINSTALLMENT_Hin = "एनर्जी इंस्टालेशन";


    }

	public partial class ThroughCAView : ContentView
	{
        /// <summary>
        /// Each new ThroughCAView overwrites this, so it always points at the most recently
        /// constructed view and keeps that view reachable for as long as the static field holds it.
        /// </summary>
        public static ThroughCAView CurrentInstance;
        public ThroughCAView()
		{
			// Builds the XAML-defined children, including webView and LoadingLabel. It must run
			// before those fields are touched, and CurrentInstance is set only after it succeeds.
			InitializeComponent ();
            CurrentInstance = this;
        }

        /// <summary>
        /// Derives a token from the saved CA number and loads the matching language page into
        /// webView. The loading label then stays visible until Handle_Navigated hides it.
        /// </summary>
        public void GetMapThroughCA()
        {
            // The CA is read from preferences on every call, so a CA changed since the last call
            // is picked up the next time.
            string ca = DependencyService.Get<IPreferences>().GetCANumber();
            // A null or empty CA leaves the web view and label exactly as they were; nothing is
            // loaded.
            if (!string.IsNullOrEmpty(ca))
            {
                // Any exception inside, from parsing the CA or from setting the source, is caught
                // and dropped, so the view keeps its previous page and label state.
                try
                {
                    // The int offset is widened to long before the addition. For example, CA
                    // "2000123" gives 2000123 + (-52229) = 1947894, and the token is "1947894". A
                    // CA with non-digit characters throws FormatException, and one beyond the long
                    // range throws OverflowException; both end in the catch below.
                    string Token = Convert.ToString(Convert.ToInt64(ca) + Strings.EncyNumber);
                    // Only the exact lower-case value "hi" selects the Hindi link; null, "en" or
                    // any other value falls through to the English link.
                    if (DashboardPage.Lang == "hi")
                    {
                        string mapurlhi = URLS.NearestPayThroughCaHin + Token;
                        // Assigning a string to Source uses the implicit conversion to a URL web
                        // source, which starts the navigation.
                        webView.Source = mapurlhi;
                        // Shown straight away, so the label is visible even before the Navigating
                        // event arrives.
                        LoadingLabel.IsVisible = true;
                    }
                    else
                    {
                        string mapurl = URLS.NearestPayThroughCa + Token;
                        webView.Source = mapurl;
                        LoadingLabel.IsVisible = true;
                    }
                }
                catch (Exception)
                {                   
                }
            }
        }

        /// <summary>
        /// Raised at the start of every navigation, including links followed inside the loaded
        /// page, so the label reappears for each new load.
        /// </summary>
        private void Handle_Navigating(object sender, WebNavigatingEventArgs e)
        {
            LoadingLabel.IsVisible = true;
        }

        /// <summary>
        /// Raised when a navigation finishes, whether it succeeded or failed. The label is hidden
        /// either way, because the result in e is not checked.
        /// </summary>
        private void Handle_Navigated(object sender, WebNavigatedEventArgs e)
        {
            LoadingLabel.IsVisible = false;
        }
    }

    /// <summary>
    /// A plain data holder with two string properties, both null until set.
    /// </summary>
    public class ClsThroughCA
    {
        public string Center { get; set; }
        public string Address { get; set; }
    }
}

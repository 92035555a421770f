/*
 * Gathers endpoint names, service base addresses and web-view addresses as public static strings
 * read by the rest of the app. The fields are not readonly, so any code can reassign one and every
 * later reader sees the change. Short names such as GenerateOtp carry no slash while the base
 * addresses end in one; the smart-meter names start with a slash instead. Web-view addresses
 * ending in an equals sign are open query strings that need a value appended.
 */
namespace VELTEZA
{
    public class URLS
    {
        /// <summary>
        /// Creates an object with no state, since every member is static.
        /// </summary>
        public URLS() { }

        /// <summary>
        /// Dotted identifiers, unlike the method names below; UserDetails and BillDetails here are
        /// strings, not the classes of the same names, and BillDetails holds the same text as the
        /// application id in ApplicationSettings.
        /// </summary>
        public static string UserDetails = @"com.standardapp";
        public static string BillDetails = @"com.consumerapp";
        public static string ServiceNoti = @"com.servicenotif";
        public static string MobileVersion = @"com.version";
        public static string GetBannerDetail = "GetBannerDetail";
        public static string GetPopupBannerDetail = "GetPopupDetail";
        /// <summary>
        /// Each base ends with a slash, so a method name such as GenerateOtp appended directly
        /// gives a full path. BaseURL_Test_SmartMeter holds the same string as BaseURL_Prod.
        /// </summary>
        public static string BaseURL_Prod= "https://www.consumer-portal.example/appweb/consumerdetails.asmx/";
        public static string BaseURL_Dev = "https://www.consumer-portal.example/testappweb/consumerdetails.asmx/";
        public static string BaseURL_Test_SmartMeter = "https://www.consumer-portal.example/appweb/consumerdetails.asmx/";

        public static string GenerateOtp = "GenerateOTP";
        public static string GetIDPWD = "GenerateIDPWD";
        public static string VerifyOtp = "VerfiyOTP";
        public static string FetchCA = "FetchCAMob";
        public static string ValidateCA = "ValidateCA";
        public static string FetchingOutStandingAmount = "FetchOutStandingAmnt";

        public static string EmployeeVerification = "VerifyEmployeeData";
        public static string EmployeeVerification_Connect = "VerifyEmployee_Connect";
        public static string EmployeeImageData = "FetchEmpImage";
        public static string SendEBill = "SendEbill";
        public static string RegisterNoSupply = "NoSupply_connect";
        public static string OutageInformation = "GetOutageInfo_connect";
        public static string Safety_issues = "Suraksha_Details";
        public static string PoleType_XML = "PoleNoBuffer_XML";
        public static string StreetLight_Notification_Test = "StreetLight_Notification";
        public static string AppFeedback = "Appfeedback";
        public static string AnubhavFeedback = "Submit_Feedback_To_Anubhav";

        public static string NotificationStatus = "NotificationStatus";

        public static string RegisterEmailId = "RegisterEmailAddress";
        public static string UploadComplaintImage = "Reading_Image";
        public static string RegisterFCMToken = "RegisterFCMID";
        public static string CreateToken = "createTOKEN";
        public static string GetAppVersion = "GetappVersion";
        public static string GetAppDBnKey = "Get_Key_DB";
        public static string GetMobEmail = "FetchMobEmail";
        public static string GetAppUpgrade = "GetAppUpgradeDetail";


        /// <summary>
        /// These begin with a slash, so joining one to a base that already ends in a slash yields a
        /// double slash; they fit a base without a trailing slash.
        /// </summary>
        public static string FetchSmartMeter = "/FetchPPMMeter";
        public static string FetchSmartMeterAlerts = "/DisplayAlerts";
        public static string FetchDailySMConsumption = "/DailyConsumtpion";
        public static string FetchMonthlySMConsumption = "/MonthlyConsumtpion";
        public static string FetchOutageInfo = "/DisplayOutageAlerts";
        public static string SMDisplayPrepaid = "/DisplayPrepaid";

        #region PayBill URLs  Web View

        /// <summary>
        /// A Hin or Hindi suffix marks the counterpart of the unsuffixed field; most pairs differ
        /// in the un value, while the SelfReading and UploadDeficitDoc pairs hold identical
        /// strings.
        /// </summary>
        public static string TheftComplaintWebView = "https://consumer-portal.example/urlnav.aspx?un=1700";
        public static string TheftComplaintHinWebView = "https://consumer-portal.example/urlnav.aspx?un=1000";
        public static string ConsumerOfferWebView = "https://consumer-portal.example/urlnav.aspx?un=1500";
        public static string ConsumerOfferHinWebView = "https://consumer-portal.example/urlnav.aspx?un=1600";        
        /// <summary>
        /// Ends in cn= with no value, so whatever text is appended becomes that parameter as-is;
        /// nothing here escapes it. The same holds for every address below that ends in an equals
        /// sign, including lt= and CN=.
        /// </summary>
        public static string InstaPayWebView = @"https://consumer-portal.example/urlnav.aspx?un=100&cn=";
        public static string InstaPayHinWebView = @"https://consumer-portal.example/urlnav.aspx?un=700&cn=";
        public static string NearestPayThroughCa = @"https://consumer-portal.example/urlnav.aspx?un=200&cn=";
        public static string NearestPayThroughCaHin = @"https://consumer-portal.example/urlnav.aspx?un=2300&cn=";

        public static string NearestPayMap = @"https://consumer-portal.example/urlnav.aspx?un=500&lt=";
        public static string NearestPayMapHin = @"https://consumer-portal.example/urlnav.aspx?un=2400&lt=";

        public static string BillConfirSlip = @"https://consumer-portal.example/urlnav.aspx?un=1800&cn=";
        /// <summary>
        /// The _TEST variants use a different host prefix from their counterparts;
        /// BillConfirSlipHin_TEST keeps the same un value as BillConfirSlipHin.
        /// </summary>
        public static string BillConfirSlip_TEST = @"https://www.consumer-portal.example/urlnav.aspx?un=5003&cn=";
        public static string BillConfirSlipHin = @"https://consumer-portal.example/urlnav.aspx?un=1900&cn=";
        public static string BillConfirSlipHin_TEST = @"https://www.consumer-portal.example/urlnav.aspx?un=1900&cn=";
        
        public static string VideoMedia = "https://www.consumer-portal.example/videoalbum/198/media/video-radio-clips";
        public static string VideoMediaHin = "http://www.consumer-portal.example:81/videoalbum/198/video-radio-clips";
        public static string EReceiptDemandNote = @"https://consumer-portal.example/urlnav.aspx?un=2000&cn=";
        public static string EReceiptDemandNoteHin = @"https://consumer-portal.example/urlnav.aspx?un=2500&cn=";
        public static string THEFTBILLPAYMENT = @"https://consumer-portal.example/urlnav.aspx?un=2200";
        public static string THEFTBILLPAYMENTHin = @"https://consumer-portal.example/urlnav.aspx?un=900";
        public static string PayDemandNote = @"https://consumer-portal.example/urlnav.aspx?un=2100";
        public static string PayDemandNoteHin = @"https://consumer-portal.example/urlnav.aspx?un=800";

        public static string EnergyInstallMent = "https://www.consumer-portal.example/billpaymobile/billpaylogin.aspx";

        /// <summary>
        /// The non-domestic, industrial and domestic entries hold identical strings in each
        /// language, yet each is its own field, so reassigning one leaves the other two unchanged.
        /// </summary>
        public static string NonDomesticWebView = "https://consumer-portal.example/urlnav.aspx?un=3500";
        public static string NonDomesticWebViewHindi = "https://consumer-portal.example/urlnav.aspx?un=1200";
        public static string IndustrialConnWebView = "https://consumer-portal.example/urlnav.aspx?un=3500";
        public static string IndustrialConnWebViewHindi = "https://consumer-portal.example/urlnav.aspx?un=1200";
        public static string DomesticConnWebView = "https://consumer-portal.example/urlnav.aspx?un=3500";
        public static string DomesticConnWebViewHindi = "https://consumer-portal.example/urlnav.aspx?un=1200";
        public static string OtherConnectionWebView = "https://consumer-portal.example/urlnav.aspx?un=1300";
        public static string OtherConnectionWebViewHindi = "https://consumer-portal.example/urlnav.aspx?un=1400";

        public static string ConsumerPortalWebView = @"https://consumer-portal.example/urlnav.aspx?un=2600&cn=";
        public static string ConsumerPortalWebViewHindi = @"https://consumer-portal.example/urlnav.aspx?un=2700&cn=";

        /// <summary>
        /// These three share a host and path prefix and differ only in the page name before the CN=
        /// parameter.
        /// </summary>
        public static string Smartmeter = @"https://www.consumer-portal.example/smartmeter_portal/SmartMeter.aspx?CN=";
        public static string UnbillCons = @"https://www.consumer-portal.example/smartmeter_portal/UnbilledCons.aspx?CN=";
        public static string MidnightDet = @"https://www.consumer-portal.example/smartmeter_portal/midnightdetails.aspx?CN=";

        public static string SelfReading = @"https://consumer-portal.example/sr/";
        public static string SelfReading_Hin = @"https://consumer-portal.example/sr/";
        public static string UploadDeficitDoc = @"https://www.consumer-portal.example/urlnav.aspx?un=8006";
        public static string UploadDeficitDoc_Hin = @"https://www.consumer-portal.example/urlnav.aspx?un=8006";

        public static string MDMWebPortal = @"https://www.consumer-portal.example/smartmeterportal/Webforms/HomeMain.aspx?CN=";
        public static string LiveHelp = @"https://www.consumer-portal.example/urlnav.aspx?un=5006";

        /// <summary>
        /// Needs no appended value, like the other addresses that do not end in an equals sign.
        /// </summary>
        public static string MeetRoshni = @"https://consumer-portal.example/chatbot.html";
        #endregion

    }
}

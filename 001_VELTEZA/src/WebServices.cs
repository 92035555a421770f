/*
 * Each public method is one helper chain. Post or Get sends the request through Send, which
 * returns the reply's root element or null. Text, List or Flag then turn that element into the
 * string, list or tuple the method returns. One static HttpClient is shared by every call, so
 * connections are reused. Empty replies are handled differently by different methods: most return
 * the text as is, getCustomerDetail maps empty text to null, FetchSmartMeter maps an empty list to
 * null, and the outage and Safety methods map a failure to an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace VELTEZA
{
    /// <summary>
    /// Client of the ASMX service. Every call posts form fields to URLS.BaseURL_Prod + method
    /// (smart-meter calls GET base + method + "?" + query) and reads the XML reply. A transport,
    /// HTTP or parsing failure gives null (false for bool, a Tuple of nulls/false for Tuples).
    /// </summary>
    public class WebServices
    {
        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// List reads items only from elements named string in this namespace; elements in any
        /// other namespace are skipped.
        /// </summary>
        private static readonly XNamespace ns = "http://tempuri.org/";

        public static async Task<Tuple<bool, string>> GenerateOtp(string mobile, string imei)
        {
            return Flag(Text(await Post(URLS.GenerateOtp, "mobileno", mobile, "imei", imei)));
        }

        public static async Task<string> VerifyOtp(string otp, string mobile, string imei)
        {
            return Text(await Post(URLS.VerifyOtp, "otp", otp, "mobileno", mobile, "imei", imei));
        }

        public static async Task<ArrayOfString> GettingCA(string mobile, string imei)
        {
            return List(await Post(URLS.FetchCA, "mobileno", mobile, "imei", imei));
        }

        public static async Task<Tuple<string, string>> GetIDPwd()
        {
            var list = List(await Post(URLS.GetIDPWD));
            // Exactly two items are required. A failed call or any other count gives (null, null),
            // so callers never receive only half of the pair.
            if (list == null || list.@string.Count != 2)
            {
                return Tuple.Create<string, string>(null, null);
            }
            return Tuple.Create(list.@string[0], list.@string[1]);
        }

        public static async Task<bool> ValidateCA(string ca, string imei)
        {
            var root = await Post(URLS.ValidateCA, "ca", ca, "imei", imei);
            // Only the text true counts as valid, in any letter case and after trimming
            // surrounding spaces. Any other text, an empty reply or a failure gives false; for
            // example, " TRUE " gives true and "1" gives false.
            return root != null && string.Equals(root.Value.Trim(), "true", StringComparison.OrdinalIgnoreCase);
        }

        public static async Task<string> getCustomerDetail(long ca)
        {
            var text = Text(await Post(URLS.GetMobEmail, "ca", ca.ToString()));
            // An empty reply is mapped to null, so null covers both a failed call and an empty
            // answer.
            return text == "" ? null : text;
        }

        public static async Task<string> FetchOutStandingAmount(string ca, string mobile, string imei)
        {
            return Text(await Post(URLS.FetchingOutStandingAmount, "ca", ca, "mobileno", mobile, "imei", imei));
        }

        public static async Task<string> RegisterFCMToken(string mobile, string token, string os)
        {
            return Text(await Post(URLS.RegisterFCMToken, "mobileno", mobile, "token", token, "os", os));
        }

        public static async Task<string> GetAppVersion(string os)
        {
            return Text(await Post(URLS.GetAppVersion, "os", os));
        }

        public static async Task<string> GetAppUpgrade()
        {
            return Text(await Post(URLS.GetAppUpgrade));
        }

        public static async Task<string> GenerateMDMToken(string mobile, string ca)
        {
            return Text(await Post(URLS.CreateToken, "mobileno", mobile, "ca", ca));
        }

        public static async Task<ArrayOfString> FetchSmartMeter(string query, string baseUrl, string method)
        {
            var list = List(await Get(query, baseUrl, method));
            // A list with no items is mapped to null, so callers need to test only for null.
            return list == null || list.@string.Count == 0 ? null : list;
        }

        public static async Task<string> SmartPrepaidRecharge(string query, string baseUrl, string method)
        {
            return Text(await Get(query, baseUrl, method));
        }

        public static async Task<ArrayOfString> GetBannerList()
        {
            return List(await Post(URLS.GetBannerDetail));
        }

        public static async Task<ArrayOfString> GetPopupBannerList()
        {
            return List(await Post(URLS.GetPopupBannerDetail));
        }

        public static async Task<string> RegisterEmail(string ca, string mobile, string email)
        {
            return Text(await Post(URLS.RegisterEmailId, "ca", ca, "mobileno", mobile, "email", email));
        }

        public static async Task<string> SendEBill(string ca, string email)
        {
            return Text(await Post(URLS.SendEBill, "ca", ca, "email", email));
        }

        public static async Task<string> GetEmployeeData(string empId, string mobile)
        {
            return Text(await Post(URLS.EmployeeVerification_Connect, "empid", empId, "mobileno", mobile));
        }

        public static async Task<string> GetEmpImage(string empId)
        {
            return Text(await Post(URLS.EmployeeImageData, "empid", empId));
        }

        public static async Task<string> FeedbackPost(string name, string feedbackType, string mobile, string ca, string imei, string email, string extra, string comment)
        {
            return Text(await Post(URLS.AppFeedback, "name", name, "feedbacktype", feedbackType, "mobileno", mobile, "ca", ca, "imei", imei, "email", email, "extra", extra, "comment", comment));
        }

        public static async Task<string> Submit_Feedback_To_Anubhav(string name, string mobile, string ca, string remarks, string address, string email, string feedbackType, string feedback)
        {
            return Text(await Post(URLS.AnubhavFeedback, "name", name, "mobileno", mobile, "ca", ca, "remarks", remarks, "address", address, "email", email, "feedbacktype", feedbackType, "feedback", feedback));
        }

        public static async Task<string> GetNotificationStatus(string number)
        {
            return Text(await Post(URLS.NotificationStatus, "notificationno", number));
        }

        public static async Task<string> OutageInformations(string ca, string mobile)
        {
            // Both outage methods send the same request. The ?? "" turns a failed call into an
            // empty string, so unlike NoSupply they never return null.
            return Text(await Post(URLS.OutageInformation, "ca", ca, "mobileno", mobile)) ?? "";
        }

        public static async Task<string> OutageInformation(string ca, string mobile)
        {
            return Text(await Post(URLS.OutageInformation, "ca", ca, "mobileno", mobile)) ?? "";
        }

        public static async Task<string> NoSupply(string ca, string mobile)
        {
            return Text(await Post(URLS.RegisterNoSupply, "ca", ca, "mobileno", mobile));
        }

        public static async Task<string> Safety_Post_Issue(string extra, string description, string email, string remark, string image, string lat, string lng)
        {
            return Text(await Post(URLS.Safety_issues, "extra", extra, "description", description, "email", email, "remark", remark, "image", image, "lat", lat, "lng", lng)) ?? "";
        }

        public static async Task<ArrayOfString> GetPoleTypes(string lat, string lng, string buffer)
        {
            return List(await Post(URLS.PoleType_XML, "lat", lat, "lng", lng, "buffer", buffer));
        }

        public static async Task<string> PostStreetLightComp(string mobile, string imei, string lat, string lng, string description, string poleType, string image)
        {
            return Text(await Post(URLS.StreetLight_Notification_Test, "mobileno", mobile, "imei", imei, "lat", lat, "lng", lng, "description", description, "poletype", poleType, "image", image));
        }

        public static async Task<Tuple<bool, string>> UploadImageReadingComplaint(string image, string imageName)
        {
            return Flag(Text(await Post(URLS.UploadComplaintImage, "image", image, "imagename", imageName)));
        }

        public static async Task<string> GetAppDBnKey(string os)
        {
            return Text(await Post(URLS.GetAppDBnKey, "os", os));
        }

        /// <summary>
        /// Posts name/value pairs (null sent as "") and returns the root of the XML reply, or null.
        /// </summary>
        private static Task<XElement> Post(string method, params string[] fields)
        {
            // Fields must come in name, value pairs; for example, ("ca", "12", "imei", null) posts
            // ca=12 and an empty imei. An odd count makes fields[i + 1] throw here, outside Send's
            // catch, so the caller gets an exception rather than null.
            var pairs = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < fields.Length; i += 2)
            {
                pairs.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1] ?? ""));
            }
            // Every Post goes to the production base URL; only Get takes its base from the caller.
            return Send(URLS.BaseURL_Prod + method, pairs);
        }

        private static Task<XElement> Get(string query, string baseUrl, string method)
        {
            // A trailing slash on the base is dropped, so the method should begin with one: base
            // "b/", method "/M" and query "q" give "b/M?q". The query is appended exactly as
            // given, without escaping.
            return Send(baseUrl.TrimEnd('/') + method + "?" + query, null);
        }

        private static async Task<XElement> Send(string url, List<KeyValuePair<string, string>> pairs)
        {
            try
            {
                // A null pairs list selects GET; otherwise the pairs are form-encoded into a POST
                // body. The response is disposed once its body has been read.
                using (var response = pairs == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(pairs)))
                {
                    // Any status outside 2xx is treated as a failure, and the body is not read,
                    // even if it holds an XML error.
                    if (!response.IsSuccessStatusCode)
                    {
                        return null;
                    }
                    // Root skips the XML declaration, so callers see only the top element; for a
                    // plain string reply, its Value is the text inside.
                    return XDocument.Parse(await response.Content.ReadAsStringAsync()).Root;
                }
            }
            catch (Exception)
            {
                // Network errors, timeouts and malformed XML all end here, so callers cannot tell
                // them apart from an HTTP error.
                return null;
            }
        }

        private static string Text(XElement root)
        {
            // XElement.Value joins the text of all descendants, so a reply with nested elements
            // gives their text run together.
            return root?.Value;
        }

        private static ArrayOfString List(XElement root)
        {
            if (root == null)
            {
                return null;
            }
            // Element values are copied into a new list; a reply with no string items gives an
            // empty list, not null.
            return new ArrayOfString { @string = root.Elements(ns + "string").Select(e => e.Value).ToList() };
        }

        /// <summary>
        /// "TRUE#x" gives (true, x); other text gives (false, the part after the first '#' or the
        /// whole text); null gives (false, null).
        /// </summary>
        private static Tuple<bool, string> Flag(string text)
        {
            if (text == null)
            {
                return Tuple.Create<bool, string>(false, null);
            }
            int index = text.IndexOf('#');
            // "TRUE#done" gives (true, "done") and "FALSE#bad" gives (false, "bad"). "true#x"
            // gives (false, "x") because the prefix check is case-sensitive, and "TRUE" with no
            // '#' gives (false, "TRUE").
            return Tuple.Create(text.StartsWith("TRUE#", StringComparison.Ordinal), index < 0 ? text : text.Substring(index + 1));
        }
    }
}

/*
 * Checks the dashboard's payment tiles end to end. Dashboard logs in, closes the opening popup and
 * replays the commands. Each test then compares the web view or external link on the last screen
 * with the link it expects. Expected links are built from the const Link by swapping its un number
 * or its host. A few tests switch to an edited portal on the same data directory to change what
 * the server returns, and one test builds the bill payment popup directly to check its CA field.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;

namespace VELTEZA.Tests
{
    /// <summary>Bill Payment, Payment and Receipt, Pay Now and the web-page tiles of the dashboard.</summary>
    [Collection("phone")]
    public class PaymentTests
    {
        readonly Portal portal;

        public PaymentTests(Portal portal)
        {
            this.portal = portal;
        }

        // CA 060000000038 goes into the links as 60000000038 - 52229.
        const string Link = "https://www.power-utility.example/urlnav.aspx?un=5001&cn=59999947809&mob=9876543210&email=ramesh.verma@example.in";

        /// <summary>
        /// Builds a new array one longer than commands, with "tap btnClosePopUp" ahead of the
        /// caller's commands. The run uses the data directory from a new Phone.LoggedIn call; with
        /// no commands it only closes the popup.
        /// </summary>
        string Dashboard(params string[] commands)
        {
            var all = new string[commands.Length + 1];
            all[0] = "tap btnClosePopUp";
            commands.CopyTo(all, 1);
            return Phone.Run(portal, Phone.LoggedIn(portal), all);
        }

        [Fact]
        public void SavedCaOpensBothTabsAndTheirPages()
        {
            // The saved CA row opens the Bill Payment menu. Its four rows are opened in turn, with
            // back after each, and then the Payment Receipt tab and its two rows.
            var screens = Dashboard("tap btnBillPayment", "row lstvBillPayment 0",
                "row lstBillPaymentMenu 0", "back", "row lstBillPaymentMenu 1", "back", "row lstBillPaymentMenu 2", "back", "row lstBillPaymentMenu 3", "back",
                "tap btnPaymentReceipt", "row lstPaymentReceipt 0", "back", "row lstPaymentReceipt 1");
            Assert.Contains("[0] CA Number: | 060000000038 | Name: | Ramesh Kumar Verma", screens);
            Assert.Contains("page PaymentReceiptPage \"Payment and Receipt\"", screens);
            // Menu row 0 opens Link itself, and row 1 opens the same link with un 5002.
            Assert.Contains("web webView: " + Link, screens);
            Assert.Contains("web webView: " + Link.Replace("5001", "5002"), screens);
            Assert.Contains("web webView: https://consumer-portal.example/urlnav.aspx?un=2100", screens);
            Assert.Contains("web webView: https://www.consumer-portal.example/billpaymobile/billpaylogin.aspx", screens);
            Assert.Contains("web webView: https://www.consumer-portal.example/urlnav.aspx?un=5003&cn=59999947809", screens);
            // The last screen is receipt row 1.
            Assert.Contains("web webView: https://consumer-portal.example/urlnav.aspx?un=2000&cn=59999947809", Phone.Last(screens));
        }

        [Fact]
        public void TypedUnknownCaIsRefused()
        {
            // A twelve-digit CA the server doesn't know keeps the app on BillPaymentPage with an
            // alert. The two spaces before [OK] are part of how an alert and its button appear in
            // the screen text.
            var last = Phone.Last(Dashboard("tap btnBillPayment", "type edtCANumber 123456789012", "tap btnNext"));
            Assert.Contains("page BillPaymentPage", last);
            Assert.Contains("alert \"Alert!\": Please enter valid CA number  [OK]", last);
        }

        [Fact]
        public void TypedCaOfAnotherMobileOpensItsLinkAndSlip()
        {
            // A CA registered to another mobile can still be typed in, and its menu link and
            // receipt row both use that CA's details.
            var screens = Dashboard("tap btnBillPayment", "type edtCANumber 110000007788", "tap btnNext", "row lstBillPaymentMenu 0", "back", "tap btnPaymentReceipt", "row lstPaymentReceipt 0");
            // The mobile stays the logged-in one, while cn and email follow the typed CA.
            Assert.Contains("cn=109999955559&mob=9876543210&email=arif.khan@example.in", screens);
            Assert.Contains("web webView: https://www.consumer-portal.example/urlnav.aspx?un=5003&cn=109999955559", Phone.Last(screens));
        }

        [Fact]
        public void PopupFieldRefusesAFirstOverlongPaste()
        {
            Headless.Init();
            // Built after Headless.Init rather than through a run, so only the entry's own
            // handling of a new Text is tested.
            var entry = new BillPaymentInputPopup().FindByName<Entry>("edtCANumber");
            // Thirteen digits, one more than the twelve-digit CAs used here, are set at once into
            // an empty field. The field ends empty rather than holding the first twelve.
            entry.Text = "0600000000381";
            Assert.Equal("", entry.Text);
        }

        [Fact]
        public void EmptyCaIsAskedFor()
        {
            // Tapping Next with nothing typed asks for a CA.
            var last = Phone.Last(Dashboard("tap btnBillPayment", "tap btnNext"));
            Assert.Contains("alert \"Alert!\": Please Enter CA Number  [OK]", last);
        }

        [Fact]
        public void PayNowOpensThePayLinkOfThePickedCa()
        {
            // Pay Now opens the same link as Link, but on another host.
            var last = Phone.Last(Dashboard("pick pickerCA 060000000038", "tap btnInstaPay"));
            Assert.Contains("web webView: " + Link.Replace("power-utility", "utility-portal"), last);
        }

        [Fact]
        public void PayNowSendsNaWhenTheServerHasNoDetail()
        {
            // The first run picks the second CA on the normal portal. The second run reuses that
            // data directory with a portal where the CA is renamed, so the server no longer has
            // details for the CA the app still has picked.
            var data = Phone.LoggedIn(portal);
            Phone.Run(portal, data, "tap btnClosePopUp", "pick pickerCA 110000004512");
            using (var edited = Portal.Edited(json => json.Replace("\"Ca\": \"110000004512\"", "\"Ca\": \"110000004599\"")))
            {
                var last = Phone.Last(Phone.Run(edited, data, "tap btnClosePopUp", "tap btnInstaPay"));
                // The missing e-mail goes into the link as NA.
                Assert.Contains("cn=109999952283&mob=9876543210&email=NA", last);
            }
        }

        [Fact]
        public void MyAccountOpensThePortalWithANewToken()
        {
            // The token is matched by pattern, 32 lowercase hex digits, because its value isn't
            // fixed. Regex.Escape keeps the dots and the question mark of the link literal.
            var last = Phone.Last(Dashboard("pick pickerCA 060000000038", "tap btnMyAccount"));
            // The mobile is offset like the CA: 9876543210 - 52229.
            Assert.Matches(new Regex(Regex.Escape("web webView: https://www.utility-portal.example/myaccount/customer-login-other-app.aspx?cn=59999947809&source=app&mobile=9876490981&token=") + "[0-9a-f]{32}"), last);
        }

        [Fact]
        public void MyAccountWithoutACaAsksForOne()
        {
            // No CA is picked, so My Account stays on the dashboard and shows an alert.
            var last = Phone.Last(Dashboard("tap btnMyAccount"));
            Assert.Contains("page DashboardPage", last);
            Assert.Contains("alert \"Alert!\": Please Select CA Number  [OK]", last);
        }

        [Fact]
        public void SelfReadingOpensTheBrowser()
        {
            // The gps command sets a location before Self Reading, which opens its link in another
            // app through a VIEW intent.
            var last = Phone.Last(Dashboard("gps 28.61 77.20", "pick pickerCA 060000000038", "tap btnSelfReading"));
            Assert.Contains("another app: android.intent.action.VIEW https://consumer-portal.example/sr/?cn=59999947809", last);
        }

        [Fact]
        public void SamvaadNotInstalledAsksThenOpensTheStore()
        {
            // The feature's app is absent, so the app asks first. Answering Yes opens the store
            // listing through a market: VIEW intent.
            var screens = Dashboard("tap btnSamvaad", "answer Yes");
            Assert.Contains("alert \"Alert!\": To use this feature, you need to install IXVERA Samvaad app. Do you want to proceed to Google Play Store to download the app?  [Yes][No]", screens);
            Assert.Contains("another app: android.intent.action.VIEW market://details?id=com.ixvera.commchat&hl=en", Phone.Last(screens));
        }
    }
}

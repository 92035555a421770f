/*
 * Tests the employee ID lookup, the outage pages, no-supply complaint registration and the
 * notification status search by driving a logged-in phone against the Portal and checking the
 * screen text. One test runs against a copy of the portal whose JSON is changed through
 * Portal.Edited. Another builds the older outage pages directly after Headless.Init, without the
 * phone. In the outage test, the complaint number captured from one run's reply feeds the status
 * search of a second run.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;

namespace VELTEZA.Tests
{
    [Collection("phone")]
    public class VerificationTests
    {
        readonly Portal portal;

        public VerificationTests(Portal portal)
        {
            this.portal = portal;
        }

        [Fact]
        public void EmployeeIdShowsTheWorkerWithPhotoAndTheSameIdAgainIsAlreadyFetched()
        {
            // The same ID is looked up twice. The screen after the first lookup is checked for the
            // details, and the screen after the second for the already-fetched alert.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap btnEmpVerification",
                "type entryEmpId EMP10234", "tap btnViewDetails", "type entryEmpId EMP10234", "tap btnViewDetails");
            var shown = Phone.After(screens, "tap btnViewDetails");
            Assert.Contains("label lblEmpNo: 10234", shown);
            Assert.Contains("label lblEmpName: Suresh Chandra Yadav", shown);
            Assert.Contains("label lblAgency: VELTEZA Distribution Ltd", shown);
            // After a successful lookup the ID field is shown empty again.
            Assert.Contains("entry entryEmpId [Employee ID]: \n", shown);
            Assert.DoesNotContain("alert", shown);
            // portal.Output is checked to confirm the photo was actually requested from the
            // portal.
            Assert.Contains("/FetchEmpImage", portal.Output);
            // The photo arrived and was decoded, so the same ID is not looked up again.
            Assert.Contains("alert \"Alert!\": Already Fetched", Phone.After(screens, "tap btnViewDetails", true));
        }

        [Fact]
        public void EmployeePhotoThatCannotBeReadSaysSomethingWentWrong()
        {
            // The edit puts '#' in front of the photo value for employee 10234. The details are
            // still expected, but with an error alert and no leftover loading indicator. The using
            // block disposes the edited portal when the test ends.
            using (var edited = Portal.Edited(json => json.Replace("\"EmpNo\": \"10234\", \"Photo\": \"iVBOR", "\"EmpNo\": \"10234\", \"Photo\": \"#iVBOR")))
            {
                var last = Phone.Last(Phone.Run(edited, Phone.LoggedIn(edited), "tap btnClosePopUp", "tap btnEmpVerification",
                    "type entryEmpId EMP10234", "tap btnViewDetails"));
                Assert.Contains("label lblEmpName: Suresh Chandra Yadav", last);
                Assert.Contains("alert \"Alert!\": Sorry, Something Went Wrong", last);
                Assert.DoesNotContain("loading:", last);
            }
        }

        [Fact]
        public void UnknownAndShortEmployeeIdsAreInvalidInHindi()
        {
            // XYZ99999 is an unknown ID and AB1 is short. The first alert is dismissed before the
            // second ID is entered, and both must give the same Hindi invalid-ID alert.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap HinLang", "tap btnEmpVerification",
                "type entryEmpId XYZ99999", "tap btnViewDetails", "answer ठीक है", "type entryEmpId AB1", "tap btnViewDetails");
            Assert.Contains("alert \"चेतावनी\": अमान्य कर्मचारी आईडी", Phone.After(screens, "tap btnViewDetails"));
            var shortId = Phone.After(screens, "tap btnViewDetails", true);
            Assert.Contains("alert \"चेतावनी\": अमान्य कर्मचारी आईडी", shortId);
            // The short ID must not bring up the details block.
            Assert.DoesNotContain("lblEmpDetails", shortId);
        }

        [Fact]
        public void OutageTextOffersTheComplaintOnlyWithoutOutageAndTheIssuedNumberHasItsStatus()
        {
            // 110000004512 has a planned outage and 060000000038 has none. Tapping the outage text
            // for the first number only shows it. For the second number it asks whether to create
            // a complaint anyway, and the answer is Yes.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap btnOutageInfo",
                "type edtCANumber 110000004512", "tap btnNext", "tap lblOutageInfo",
                "type edtCANumber 060000000038", "tap btnNext", "tap lblOutageInfo", "answer Yes");
            var list = Phone.After(screens, "tap btnOutageInfo");
            // The most recently looked-up number sits at index 0.
            Assert.Contains("[0] 060000000038 | Ramesh Kumar Verma | There is no outage for this CA number", list);
            Assert.Contains("[1] 110000004512 | Sunita Devi | Planned outage 20-12-2026 10:00 to 14:00 (Feeder maintenance)", list);
            var outage = Phone.After(screens, "tap lblOutageInfo");
            Assert.Contains("label lblOutageInfo: Planned outage 20-12-2026 10:00 to 14:00 (Feeder maintenance)", outage);
            Assert.DoesNotContain("alert", outage);
            Assert.Contains("alert \"Alert!\": Do you still want to create a complaint  [Yes][No]", Phone.After(screens, "tap lblOutageInfo", true));
            // Either reply wording is accepted, since a complaint may already exist from an
            // earlier run. Group 2 captures the 12-digit notification number.
            var reply = Regex.Match(Phone.After(screens, "answer Yes"), "alert \"Alert!\": (No supply complaint registered|Complaint already registered)\\. Notification No: (\\d{12})");
            Assert.True(reply.Success);

            var number = reply.Groups[2].Value;
            // A second run on a newly logged-in phone searches with no number, then types 13
            // digits, then searches for the captured number.
            screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "menu Notification Request Status",
                "tap btnSearch", "answer OK", "type edtNotifNumber 3000000001011", "type edtNotifNumber " + number, "tap btnSearch");
            Assert.Contains("alert \"Alert!\": Please enter notification number", Phone.After(screens, "tap btnSearch"));
            // After 13 digits are typed, the field is expected to show empty.
            Assert.Contains("entry edtNotifNumber [Notification Number]: \n", Phone.After(screens, "type edtNotifNumber 3000000001011"));
            var status = Phone.Last(screens);
            Assert.Contains("label lblNumber: " + number, status);
            Assert.Contains("label lblStatus: Open", status);
            Assert.Contains("label lblType: Supply Related Complaints", status);
            Assert.Contains("label lblSubType: No Supply", status);
        }

        [Fact]
        public void OutageFieldRefusesAFirstOverlongPasteAndTheTextAndRegisterWaitForALookup()
        {
            // The outage text and register button are tapped before any lookup is done, and the
            // number is typed without pressing btnNext. The page must stay put, with no loading
            // indicator and no alert.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap btnOutageInfo", "tap lblOutageInfo",
                "type edtCANumber 0600000000381", "type edtCANumber 060000000038", "tap btnRegNoSupply");
            // The 13-character paste into the empty field is refused and leaves it empty; the
            // 12-character number is typed afterwards.
            Assert.Contains("entry edtCANumber [Enter CA Number]: \n", Phone.After(screens, "type edtCANumber 0600000000381"));
            var last = Phone.Last(screens);
            Assert.Contains("page OutagePageNew", last);
            Assert.DoesNotContain("loading:", last);
            Assert.DoesNotContain("alert", last);
        }

        [Fact]
        public void OlderOutagePagesRefuseAFirstOverlongPaste()
        {
            Headless.Init();
            // Offline, OutageInfoPage opens without the phone's preferences, which this process lacks.
            Plugin.Connectivity.CrossConnectivity.Current.NetworkOn = false;
            var pages = new Page[] { new OutageInfoPage(), new OutageInfoCAnumberPopup() };
            // The network is switched back on right after the pages are built, so later tests find
            // it on.
            Plugin.Connectivity.CrossConnectivity.Current.NetworkOn = true;
            foreach (var page in pages)
            {
                var entry = page.FindByName<Entry>("edtCANumber");
                // Text is set directly to 13 characters on an empty entry; on both pages the entry
                // must stay empty.
                entry.Text = "0600000000381";
                Assert.Equal("", entry.Text);
            }
        }

        [Fact]
        public void HindiOutageAsksInHindiAndTheRegisterButtonShowsTheReply()
        {
            // In Hindi, registering with no CA number asks for one. After the lookup of
            // 110000007788, the complaint question is answered with the Hindi No. The register
            // button is then pressed again, and the status search is run with no number.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap HinLang", "tap btnOutageInfo",
                "tap btnRegNoSupply", "answer ठीक है", "type edtCANumber 110000007788", "tap btnNext", "tap lblOutageInfo", "answer नहीं",
                "tap btnRegNoSupply", "menu अधिसूचना का अनुरोध स्थिति", "tap btnSearch");
            Assert.Contains("alert \"चेतावनी\": कृपया CA नंबर दर्ज करें", Phone.After(screens, "tap btnRegNoSupply"));
            Assert.Contains("alert \"चेतावनी\": क्या आप अभी भी एक शिकायत बनाना चाहते हैं  [हाँ][नहीं]", Phone.After(screens, "tap lblOutageInfo"));
            // The second press of btnRegNoSupply shows the reply in lblResponse instead of an
            // alert.
            Assert.Matches("label lblResponse: (No supply complaint registered|Complaint already registered)\\. Notification No: \\d{12}",
                Phone.After(screens, "tap btnRegNoSupply", true));
            Assert.Contains("alert \"चेतावनी\": कृपया नोटिफिकेशन संख्या दर्ज करें", Phone.Last(screens));
        }
    }
}

/*
 * Drives the side menu, back and exit through the Phone runner, splitting each run with After so
 * that s[i] is the screen after command i. The tests check that menu items open their pages or
 * links in English and Hindi, that back walks pages and web history to the dashboard, and that no
 * network or a forced upgrade stops the menu. They also read the app's SQLite file to confirm that
 * only a confirmed exit clears cached tables.
 */
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace VELTEZA.Tests
{
    /// <summary>The side menu, back and exit, and the menu's simple pages, as MasterDetails joins them.</summary>
    [Collection("phone")]
    public class MenuTests
    {
        readonly Portal portal;

        public MenuTests(Portal portal)
        {
            this.portal = portal;
        }

        /// <summary>The screen printed after each command, each starting with its command.</summary>
        static string[] After(string screens)
        {
            // Unlike Screens in DashboardTests, the start screen is dropped, so in the first test
            // s[1] follows "menu nothing" and s[2] follows "menu New Connection".
            return screens.Split("\n> ").Skip(1).ToArray();
        }

        [Fact]
        public void MenuShowsTheNumberAndOpensItsPages()
        {
            // Each page is left with one back, or two where a list row opened a second page; "menu
            // nothing" names no item, and its screen must show the mobile number.
            var s = After(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "menu nothing",
                "menu New Connection", "row lstItem DOMESTIC CONNECTION", "back", "back",
                "menu Video/Media", "back", "menu Offer and scheme", "back", "menu Theft Complaint", "back",
                "menu Upload Deficit Documents", "back", "menu Energy Conservation Tips", "row lstItem HOME APPLIANCE", "back", "back",
                "menu Contact Us", "tap lytEmail", "back", "tap btnFaceBook", "back", "back", "menu Rate Us", "quit"));
            // Index guide: s[3] is the New Connection row, s[14] and s[15] are the tips list and
            // its row, s[19] and s[21] are the Contact Us e-mail and btnFaceBook taps, and s[24]
            // is Rate Us.
            Assert.Contains("label lblMobile: 9876543210", s[1]);
            Assert.Contains("[3] OTHERS", s[2]);
            Assert.Contains("VIEW https://consumer-portal.example/urlnav.aspx?un=3500", s[3]);
            Assert.Contains("web webView: https://www.consumer-portal.example/videoalbum/198/media/video-radio-clips", s[6]);
            Assert.Contains("web webView: https://consumer-portal.example/urlnav.aspx?un=1500", s[8]);
            Assert.Contains("web webView: https://consumer-portal.example/urlnav.aspx?un=1700", s[10]);
            Assert.Contains("web webView: https://www.consumer-portal.example/urlnav.aspx?un=8006", s[12]);
            Assert.Contains("[0] COMPUTERS & LAPTOP", s[14]);
            Assert.Contains("page HomeAppliancePage", s[15]);
            Assert.Contains("label lbl1: 24 HOURS SAMPARK KENDRA", s[18]);
            Assert.Contains("VIEW mailto:customercare@powerutility.example", s[19]);
            Assert.Contains("VIEW https://web.facebook.com/ExamplePowerCo", s[21]);
            Assert.Contains("VIEW market://details?id=com.ixvera", s[24]);
        }

        [Fact]
        public void HindiMenuOpensTheHindiPagesAndAsksInHindi()
        {
            // The Hindi menu opens Hindi pages, some with URLs other than the English ones, and
            // its exit alert in s[18] carries Hindi text and buttons.
            var s = After(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap HinLang",
                "menu नया कनेक्शन", "row lstItem अन्य", "back", "back", "menu वीडियो/मीडिया", "back",
                "menu अपलोड डेफिसिट डॉक्यूमेंट", "back", "menu ऊर्जा संरक्षण टिप्स", "row lstItem परिवेश", "back", "back",
                "menu हमसे संपर्क करें", "tap lytWebsite", "back", "back", "back", "quit"));
            Assert.Contains("[0] घरेलू कनेक्शन", s[2]);
            Assert.Contains("VIEW https://consumer-portal.example/urlnav.aspx?un=1400", s[3]);
            Assert.Contains("web webView: http://www.consumer-portal.example:81/videoalbum/198/video-radio-clips", s[6]);
            Assert.Contains("web webView: https://www.consumer-portal.example/urlnav.aspx?un=8006", s[8]);
            Assert.Contains("page SurroundingPageHin", s[11]);
            Assert.Contains("label lbl1: 24 घंटे संपर्क केंद्र", s[14]);
            Assert.Contains("VIEW http://powerutility.example:81/", s[15]);
            // After the website, one back returns to Contact Us and the next reaches the dashboard
            // in s[17], where one more back asks to exit.
            Assert.Contains("page DashboardPage", s[17]);
            Assert.Contains("alert \"चेतावनी\": क्या बाहर जाना चाहते हो  [हाँ][नहीं]", s[18]);
        }

        [Fact]
        public void ItemsThatNeedTheNetworkSaySoAndOpenNothing()
        {
            // With the network off, s[2] is the alert for Video/Media; answering No in s[3] keeps
            // the side menu open over the dashboard, and Open Setting in s[5] starts the settings
            // screen.
            var s = After(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "network off",
                "menu Video/Media", "answer No", "menu Energy Conservation Tips", "answer Open Setting", "quit"));
            Assert.Contains("alert \"Alert!\": Please Enable Internet  [Open Setting][No]", s[2]);
            Assert.Contains("side menu (open):", s[3]);
            Assert.Contains("page DashboardPage", s[3]);
            Assert.Contains("another app: android.settings.SETTINGS", s[5]);
        }

        [Fact]
        public void SyncFetchesTheNumbersCAsAgain()
        {
            var data = Phone.LoggedIn(portal);
            using (var more = Portal.Edited(json => json.Replace("\"Mobiles\": [\"9123456780\"]", "\"Mobiles\": [\"9123456780\", \"9876543210\"]")))
            {
                var s = After(Phone.Run(more, data, "tap btnClosePopUp", "menu Sync", "quit"));
                Assert.DoesNotContain("110000007788", s[0]);
                Assert.Contains("picker pickerCA [Select CA]: 060000000038 | 110000004512 | 110000007788", s[1]);
            }
        }

        [Fact]
        public void BackFromTheMenusPagesReturnsToTheDashboard()
        {
            // Back from Contact Us gives the dashboard with no alert, a tips row needs two backs,
            // and only a back on the dashboard asks to exit.
            var s = After(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "menu Contact Us", "back",
                "menu Energy Conservation Tips", "row lstItem LIGHTS & BULB", "back", "back", "back", "quit"));
            Assert.Contains("page DashboardPage", s[2]);
            Assert.DoesNotContain("alert", s[2]);
            Assert.Contains("page EnergyConversionTips", s[5]);
            Assert.Contains("page DashboardPage", s[6]);
            Assert.Contains("alert \"Alert!\": Are You Sure Want to Exit?  [Yes][No]", s[7]);
        }

        [Fact]
        public void WebPageGoesBackThroughItsHistoryAndOpensPdfsInTheBrowser()
        {
            // The PDF link opens outside the web view; the later backs walk the web history to the
            // solar page and the start URL before leaving to the dashboard.
            var s = After(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "menu Offer and scheme",
                "link https://consumer-portal.example/offers/solar", "link https://consumer-portal.example/offers/solar.pdf",
                "back", "back", "back", "back", "quit"));
            Assert.Contains("web webView: https://consumer-portal.example/offers/solar", s[2]);
            Assert.Contains("VIEW https://consumer-portal.example/offers/solar.pdf", s[3]);
            Assert.Contains("web webView: https://consumer-portal.example/offers/solar\n", s[5]);
            Assert.Contains("web webView: https://consumer-portal.example/urlnav.aspx?un=1500", s[6]);
            Assert.Contains("page DashboardPage", s[7]);
        }

        [Fact]
        public void ExitClearsTheCachedTablesOnlyOnYes()
        {
            var data = Phone.LoggedIn(portal);
            // Rows are written straight into the app's database before the run, and the using
            // closes the connection before the app opens the file.
            using (var db = new SQLiteConnection(Path.Combine(data, "Documents", "IXVERA.db3")))
            {
                db.Insert(new ClsBillDetails { Addselkey = "060000000038", Opbel = "100480270" });
                db.Insert(new ClsCustomerProfile());
            }
            // No followed by quit leaves the tables as they were; Yes kills the process, empties
            // the bill and profile tables, keeps both CA rows and sets credentialflag to false.
            Phone.Run(portal, data, "tap btnClosePopUp", "back", "answer No", "quit");
            Assert.Equal(1, Rows<ClsBillDetails>(data));
            var yes = Phone.Run(portal, data, "tap btnClosePopUp", "back", "answer Yes");
            Assert.Contains("(the app's process was killed)", yes);
            Assert.Equal(0, Rows<ClsBillDetails>(data));
            Assert.Equal(0, Rows<ClsCustomerProfile>(data));
            Assert.Equal(2, Rows<CADetails>(data));
            Assert.Contains("<boolean name=\"credentialflag\" value=\"false\"", File.ReadAllText(Path.Combine(data, "shared_prefs", "com.ixvera_preferences.xml")));
        }

        /// <summary>
        /// Opens and closes a new connection for each count; sqlite-net's Table&lt;T&gt; needs the
        /// new() constraint.
        /// </summary>
        static int Rows<T>(string data) where T : new()
        {
            using (var db = new SQLiteConnection(Path.Combine(data, "Documents", "IXVERA.db3")))
            {
                return db.Table<T>().Count();
            }
        }

        [Fact]
        public void WhileTheAppMustBeUpgradedTheMenuOpensNothing()
        {
            using (var upgrade = Portal.Edited(json => json.Replace("\"Blocking\": \"0\"", "\"Blocking\": \"1\"")))
            {
                // There is no btnClosePopUp here: with Blocking set, the update page must stay on
                // screen and the menu pick must not open Contact Us.
                var screen = Phone.Last(Phone.Run(upgrade, Phone.LoggedIn(portal), "menu Contact Us", "quit"));
                Assert.Contains("page AppUpdate", screen);
                Assert.DoesNotContain("ContactUsPage", screen);
            }
        }
    }
}

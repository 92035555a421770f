/*
 * Drives the dashboard through the Phone command runner and checks the printed screens for bills,
 * Pay Now, upgrade prompts, banners, CA list refreshes, language switching and the alert count.
 * Most tests split a run with Screens so that index i is the screen after the i-th command. Tests
 * that need other server data wrap a Portal.Edited copy in using, changed by a string Replace or
 * through Edit, while Pref plants old dates in the phone's preferences before a run.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace VELTEZA.Tests
{
    /// <summary>
    /// Every class in the "phone" collection receives the same Portal as an xUnit collection
    /// fixture and runs one at a time, so tests change server data only through disposable
    /// Portal.Edited copies.
    /// </summary>
    [Collection("phone")]
    public class DashboardTests
    {
        const string ThreeCas = "060000000038 | 110000004512 | 110000007788";
        readonly Portal portal;

        public DashboardTests(Portal portal)
        {
            this.portal = portal;
        }

        [Fact]
        public void PickedCaShowsItsBillAndPayNowWithoutCaAsksForOne()
        {
            // Here s[2] follows Pay Now with no CA picked, s[3] only closes that alert, and s[4]
            // follows picking 060000000038.
            var s = Screens(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap btnInstaPay", "answer OK", "pick pickerCA 060000000038"));
            Assert.Contains("alert \"Alert!\": CA number not available", s[2]);
            Assert.Contains("label lblUsername: Ramesh Kumar Verma", s[4]);
            Assert.Contains("label lblBillMonthValue: Dec-2026", s[4]);
            Assert.Contains("label lblDueDateValue: 20-12-2026", s[4]);
            Assert.Contains("₹  2296.00", s[4]);
        }

        [Fact]
        public void PaidUpCaHidesPayNowAndCaWithoutBillsHasNoOutstandingAmount()
        {
            using (var edited = Portal.Edited(json => Edit(json, d =>
            {
                // The added payment of 2296.0 equals the 2296.00 bill the first test shows for
                // 060000000038, and the asserts expect 0.00 for that CA afterwards.
                d["Consumers"][0]["Payments"].AsArray().Add(new JsonObject { ["Date"] = "2026-12-10", ["Betzg"] = 2296.0, ["Moptxt"] = "Online" });
                d["Consumers"][1]["Bills"] = new JsonArray();
            })))
            {
                var s = Screens(Phone.Run(edited, Phone.LoggedIn(portal), "tap btnClosePopUp", "pick pickerCA 060000000038", "pick pickerCA 110000004512"));
                Assert.Contains("₹  0.00", s[2]);
                Assert.DoesNotContain("btnInstaPay", s[2]);
                Assert.DoesNotContain("lblDueDate:", s[2]);
                Assert.Contains("alert \"Alert!\": No Outstanding Amount", s[3]);
            }
        }

        [Fact]
        public void OlderAppGetsTheAlertOnceThenTheStore()
        {
            // Replace needs the JSON's exact spacing around the colon; if the text differs,
            // nothing is replaced and the run sees the unchanged server.
            using (var newer = Portal.Edited(json => json.Replace("\"Version\": \"1.0\"", "\"Version\": \"1.5\"")))
            {
                var s = Screens(Phone.Run(newer, Phone.LoggedIn(portal), "answer OK"));
                Assert.Single(Regex.Matches(s[0], "alert \"Alert!\": A new version of the app is available"));
                Assert.Contains("another app: android.intent.action.VIEW market://details?id=com.ixvera", s[1]);
            }
            using (var major = Portal.Edited(json => json.Replace("\"Version\": \"1.0\"", "\"Version\": \"2.0\"")))
            {
                Assert.Contains("alert \"Alert!\": A new version of the app is available", Phone.Run(major, Phone.LoggedIn(portal)));
            }
        }

        [Fact]
        public void ForcedUpgradeOpensTheUpdatePageOnceAgainAfterBackAndBlocksTheMenu()
        {
            using (var blocking = Portal.Edited(json => json.Replace("\"Blocking\": \"0\"", "\"Blocking\": \"1\"")))
            {
                // s[1] is the update page reached by closing the banner popup, s[2] the store
                // question, s[3] the store after Yes, and s[4] to s[6] must each hold exactly one
                // update page.
                var s = Screens(Phone.Run(blocking, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap btnDownload", "answer Yes", "back", "back", "menu Feedback"));
                Assert.Contains("This version of the app is no longer supported", s[1]);
                Assert.Contains("entry entryCANumber []: 060000000038", s[1]);
                Assert.Contains("Do you want to open the Play Store?", s[2]);
                Assert.Contains("android.intent.action.VIEW https://play.google.com/store/apps/details?id=com.velteza.consumer", s[3]);
                Assert.All(new[] { s[4], s[5], s[6] }, x => Assert.Single(Regex.Matches(x, "page AppUpdate")));
            }
        }

        [Fact]
        public void PopUpBannerKnowMoreOpensItsLinkAndCloseHidesIt()
        {
            // Know More opens its link outside the app, back returns to the still-open popup in
            // s[2], and only Close removes it.
            var s = Screens(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnPknowMore", "back", "tap btnClosePopUp"));
            Assert.Contains("carousel myPCarousel: item 1 of 1", s[0]);
            Assert.Contains("android.intent.action.VIEW https://consumer-portal.example/urlnav.aspx?un=1500", s[1]);
            Assert.Contains("page BannerPopUpPage", s[2]);
            Assert.DoesNotContain("BannerPopUpPage", s[3]);
        }

        [Fact]
        public void EmptyPopUpBannerReplyKeepsTheDayOpenForBanners()
        {
            var data = Phone.LoggedIn(portal);
            // An old date here makes the next start due to show the popup banner; Pref has to run
            // before the first Run so that the app reads it.
            Pref(data, "pbannerDate", "01/01/2020");
            using (var none = Portal.Edited(json => Edit(json, d => d["PopupBanners"] = new JsonArray())))
            {
                // The empty reply shows no popup, and the later run on the normal portal must
                // still show it, so an empty reply may not mark the day's banners as done.
                Assert.DoesNotContain("BannerPopUpPage", Phone.Run(none, data));
            }
            Assert.Contains("page BannerPopUpPage", Screens(Phone.Run(portal, data, "menu Home"))[1]);
        }

        [Fact]
        public void HomeBannerCarouselKnowMoreOpensItsLink()
        {
            var s = Screens(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap btnknowMore"));
            Assert.Contains("carousel myCarousel: item 1 of 2", s[1]);
            Assert.Contains("android.intent.action.VIEW https://consumer-portal.example/urlnav.aspx?un=1500", s[2]);
        }

        [Fact]
        public void PushTokenIsRegisteredOnceAfterLogin()
        {
            var data = Phone.NewData();
            Assert.Contains("toast: FCM registration successful", Phone.Last(Phone.Login(portal, data, "9123456780")));
            Assert.DoesNotContain("FCM registration", Phone.Run(portal, data));
        }

        [Fact]
        public void AfterExitCredentialsAreCheckedAgain()
        {
            var data = Phone.LoggedIn(portal);
            // Yes to the exit question ends the process; the next start is refused once the Smp
            // password and application change, and connects again with the original values.
            Assert.Contains("(the app's process was killed)", Phone.Run(portal, data, "tap btnClosePopUp", "back", "answer Yes"));
            using (var refusing = Portal.Edited(json => Edit(json, d => { d["Smp"]["Password"] = "Smp#New2027"; d["Smp"]["Application"] = "com.otherapp"; })))
            {
                Assert.Contains("alert \"Alert!\": Connection Failed", Phone.Run(refusing, data));
            }
            Assert.DoesNotContain("Connection Failed", Phone.Run(portal, data));
        }

        [Fact]
        public void SyncFetchesTheCaListAgain()
        {
            using (var more = MoreCas())
            {
                var s = Screens(Phone.Run(more, Phone.LoggedIn(portal), "tap btnClosePopUp", "menu Sync"));
                Assert.DoesNotContain("110000007788", s[1]);
                Assert.Contains(ThreeCas, s[2]);
            }
        }

        [Fact]
        public void CaListIsFetchedAgainOnceADay()
        {
            var data = Phone.LoggedIn(portal);
            // Dating the last refresh back makes the next start fetch the list; the following run
            // on the normal portal still shows three CAs.
            Pref(data, "BPRefreshDate", "01/01/2020");
            using (var more = MoreCas())
            {
                Assert.Contains(ThreeCas, Phone.Last(Phone.Run(more, data)));
            }
            Assert.Contains(ThreeCas, Phone.Last(Phone.Run(portal, data)));
        }

        [Fact]
        public void HindiAndEnglishShowTheAppAgainInThatLanguage()
        {
            // s[2] follows HinLang, s[3] is the Hindi exit question after back, s[4] follows its
            // second button, which keeps the app open, and s[5] follows EngLang.
            var s = Screens(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap HinLang", "back", "answer नहीं", "tap EngLang"));
            Assert.Contains("label lblselectCA: सीए चुनें", s[2]);
            Assert.Contains("button btnInstaPay: अभी भुगतान करें", s[2]);
            Assert.Contains("menu: होम | ", s[2]);
            Assert.Contains("क्या बाहर जाना चाहते हो", s[3]);
            Assert.Contains("label lblselectCA: Select CA", s[5]);
            Assert.Contains("menu: Home | ", s[5]);
        }

        [Fact]
        public void ToolbarCountsUnreadAlerts()
        {
            var data = Phone.LoggedIn(portal);
            Phone.Run(portal, data, "tap btnClosePopUp", "push Outage Supply restored", "answer Ok", "push Bill Your bill is ready", "answer Ok");
            Assert.Contains("label lblCount: 2", Phone.Last(Phone.Run(portal, data)));
        }

        /// <summary>[0] the start, [i] after the i-th command.</summary>
        static string[] Screens(string output)
        {
            // Splitting on "\n> " assumes every command echo begins a line with "> "; a screen
            // line that starts that way would shift every later index.
            return output.Split("\n> ");
        }

        static string Edit(string json, Action<JsonNode> edit)
        {
            // Skip lets the server JSON carry comments; ToJsonString writes compact JSON without
            // them, so a Replace pattern written for the spaced text no longer matches after an
            // Edit.
            var data = JsonNode.Parse(json, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            edit(data);
            return data.ToJsonString();
        }

        /// <summary>A server on which 9876543210 also holds 110000007788.</summary>
        static Portal MoreCas()
        {
            return Portal.Edited(json => json.Replace("\"Mobiles\": [\"9123456780\"]", "\"Mobiles\": [\"9123456780\", \"9876543210\"]"));
        }

        /// <summary>A string preference on the phone (the last one of a name wins).</summary>
        static void Pref(string data, string name, string value)
        {
            string file = Path.Combine(data, "shared_prefs", "com.ixvera_preferences.xml");
            // The element is inserted before every "</map>", so the file must already exist, as it
            // does after LoggedIn; an earlier value of the same name stays in the file.
            File.WriteAllText(file, File.ReadAllText(file).Replace("</map>", "<string name=\"" + name + "\">" + value + "</string></map>"));
        }
    }
}

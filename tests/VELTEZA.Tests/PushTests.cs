/*
 * Drives a logged-in phone through push-message scenarios and checks the screen text it renders.
 * Each test starts from a logged-in data directory and dismisses the opening pop-up with "tap
 * btnClosePopUp". It then sends push, answer and tap commands. The returned screen dumps are
 * searched with Phone.Last for the final screen, or with Phone.After for the screen that follows a
 * given command. The "phone" collection keeps these tests from running in parallel with the other
 * phone tests, which share the injected Portal.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace VELTEZA.Tests
{
    /// <summary>Push messages through MsgReciever, SplashActivity and AlertsPage, as the device delivers them.</summary>
    [Collection("phone")]
    public class PushTests
    {
        readonly Portal portal;

        public PushTests(Portal portal)
        {
            this.portal = portal;
        }

        /// <summary>
        /// Every scenario in this class runs on a phone logged in against the same portal.
        /// </summary>
        string Run(params string[] commands)
        {
            return Phone.Run(portal, Phone.LoggedIn(portal), commands);
        }

        [Fact]
        public void PushWhileOpenShowsTheDialogAndRaisesTheUnreadCount()
        {
            // With the app in the foreground, the push appears as an in-app alert rather than a
            // notification, and the unread count goes from nothing to 1.
            var last = Phone.Last(Run("tap btnClosePopUp", "push Outage Supply-off"));
            Assert.Contains("alert \"Outage\": Supply-off  [Ok]", last);
            Assert.Contains("label lblCount: 1", last);
        }

        [Fact]
        public void PushInTheBackgroundIsANotificationThatOpensTheAlertsPage()
        {
            // Opening "Rate Us" from the menu comes before the push, so the push is expected as a
            // notification instead of an alert; "open-notification" then opens it.
            var screens = Run("tap btnClosePopUp", "menu Rate Us", "push Outage Supply-off", "open-notification");
            // With last: true the screen after the final occurrence of the command is taken; here
            // the command occurs only once.
            var pushed = Phone.After(screens, "push Outage Supply-off", last: true);
            Assert.Contains("notification: Outage: Supply-off", pushed);
            Assert.DoesNotContain("alert \"Outage\"", pushed);
            var last = Phone.Last(screens);
            Assert.Contains("page AlertsPage \"Alerts\"", last);
            Assert.Contains("[0] Outage | Supply-off", last);
            // Once opened, the notification is no longer listed on the screen.
            Assert.DoesNotContain("notification:", last);
        }

        [Fact]
        public void TappingAnAlertMarksItReadAndShowsItInThePopUp()
        {
            // Two pushes are each acknowledged with "answer Ok". Opening row 0 marks that alert
            // read, so the count drops from 2 to 1.
            var last = Phone.Last(Run("tap btnClosePopUp", "push Outage Supply-off", "answer Ok", "push Bill Due-soon", "answer Ok",
                "tap notification.png", "row lstAlerts 0"));
            Assert.Contains("label lblCount: 1", last);
            Assert.Contains("page AlertPopUp", last);
            Assert.Contains("label lblTitle: Outage", last);
            Assert.Contains("label lblMessage: Supply-off", last);
            // The time depends on when the push arrived, so only its shape is checked: two digits,
            // two digits, four digits, then hh:mm and AM or PM.
            Assert.Matches(new Regex(@"label lblTime: \d\d-\d\d-\d{4} \d\d:\d\d (AM|PM)"), last);
        }

        [Fact]
        public void ClearAlertsAsksAndANoKeepsThemAYesClearsThemAll()
        {
            var screens = Run("tap btnClosePopUp", "push Outage Supply-off", "answer Ok", "tap notification.png",
                "tap btnDelete", "answer No", "tap btnDelete", "answer Yes");
            // btnDelete is tapped twice. The first prompt is refused with No, so the screen after
            // it must still list the alert and its count.
            var kept = Phone.After(screens, "answer No", last: true);
            Assert.Contains("[0] Outage | Supply-off", kept);
            Assert.Contains("label lblCount: 1", kept);
            // Here last: true picks the second tap, whose prompt is then answered Yes.
            Assert.Contains("alert \"Alert!\": Do You Want To Clear Alerts  [Yes][No]", Phone.After(screens, "tap btnDelete", last: true));
            var cleared = Phone.Last(screens);
            // Once the alerts are cleared, the list row, the clear button and the count are all
            // gone, the same as the empty page in the last test.
            Assert.DoesNotContain("[0]", cleared);
            Assert.DoesNotContain("btnDelete", cleared);
            Assert.DoesNotContain("lblCount", cleared);
        }

        [Fact]
        public void InHindiTheAlertsPageAndItsClearPromptAreHindi()
        {
            // Switching language with HinLang before opening the page turns both the page title
            // and the clear prompt into Hindi.
            var last = Phone.Last(Run("tap btnClosePopUp", "push Outage Supply-off", "answer Ok", "tap HinLang", "tap notification.png", "tap btnDelete"));
            Assert.Contains("label lblTitle: चेतावनी", last);
            Assert.Contains("alert \"चेतावनी\": क्या आप अलर्ट साफ़ करना चाहते हैं।  [हाँ][नहीं]", last);
        }

        [Fact]
        public void APushWithoutATitleIsTitledWithTheAppName()
        {
            // The quoted empty string sends a push with an empty title.
            var last = Phone.Last(Run("tap btnClosePopUp", "push \"\" Supply-off"));
            Assert.Contains("alert \"IXVERA-Connect\": Supply-off  [Ok]", last);
        }

        [Fact]
        public void WithoutAlertsTheAlertsPageHasNoClearButtonAndNoCount()
        {
            var last = Phone.Last(Run("tap btnClosePopUp", "tap notification.png"));
            Assert.Contains("page AlertsPage", last);
            Assert.DoesNotContain("btnDelete", last);
            Assert.DoesNotContain("lblCount", last);
        }
    }
}

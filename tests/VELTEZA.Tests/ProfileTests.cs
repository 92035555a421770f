/*
 * Runs Feedback and My Profile as a user would, through Phone.Run. The tests check alerts, the
 * fields filled from the server, and what the form keeps or clears. Tests that need different
 * server data swap in Portal.Edited, sometimes after logging in on the normal portal, so the phone
 * holds data the edited server no longer matches. Two tests use the Hindi interface: they tap
 * HinLang and answer alerts with the Hindi button text.
 */
using Xunit;

namespace VELTEZA.Tests
{
    /// <summary>Feedback, and My Profile with its e-mail update, as the device runs them.</summary>
    [Collection("phone")]
    public class ProfileTests
    {
        readonly Portal portal;

        public ProfileTests(Portal portal)
        {
            this.portal = portal;
        }

        [Fact]
        public void FeedbackForAPickedCAIsThankedAndTheFormCleared()
        {
            // Picking the CA fills name, e-mail, mobile and address from the server as disabled
            // entries. The feedback type, remarks and a btnStart4 rating follow before submitting.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "menu Feedback", "pick pkrCANumber 060000000038",
                "pick pkrFeedbackType Billing", "type edtRemarks Bill came late", "tap btnStart4", "tap btnSubmit");
            // Phone.After gives the screens after the CA pick, where the filled fields are
            // checked.
            var picked = Phone.After(screens, "pick pkrCANumber 060000000038");
            Assert.Contains("entry edtName [Name]: Ramesh Kumar Verma  (disabled)", picked);
            Assert.Contains("entry edtEmail [Email ID]: ramesh.verma@example.in  (disabled)", picked);
            Assert.Contains("entry edtMobile [Mobile Number]: 9876543210  (disabled)", picked);
            Assert.Contains("entry edtAddress [Address]: 12 Hazratganj, Lucknow 226001  (disabled)", picked);
            var last = Phone.Last(screens);
            Assert.Contains("alert \"Alert!\": Thank You For Your Feedback", last);
            // After the thanks the form is reset: no picker selection, no remarks, and no
            // star_ontouch image left.
            Assert.DoesNotContain("(selected:", last);
            Assert.DoesNotContain("Bill came late", last);
            Assert.DoesNotContain("star_ontouch", last);
        }

        [Fact]
        public void HindiFeedbackAsksForTheTypeThenThanks()
        {
            // Submitting in Hindi before choosing a type gets an alert, answered with its Hindi
            // OK. The form is then completed and sent.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap HinLang", "menu प्रतिपुष्टि", "pick pkrCANumber 060000000038",
                "tap btnSubmit", "answer ठीक है", "pick pkrFeedbackType बिलिंग", "type edtRemarks बिल देर से आया", "tap btnStart5", "tap btnSubmit");
            Assert.Contains("alert \"चेतावनी\": कृपया प्रतिक्रिया के प्रकार को चुनें।", Phone.After(screens, "tap btnSubmit"));
            Assert.Contains("alert \"चेतावनी\": आपकी प्रतिक्रिया के लिए आपका धन्यवाद", Phone.Last(screens));
        }

        [Fact]
        public void ARatingLeftOnAnEarlierFeedbackPageIsAskedForAgain()
        {
            // A rating tapped on a Feedback page is lost once Home is opened. The Feedback page
            // opened next has no rating, so its submit asks for one.
            var last = Phone.Last(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "menu Feedback", "tap btnStart2", "menu Home",
                "menu Feedback", "pick pkrCANumber 060000000038", "pick pkrFeedbackType Theft", "type edtRemarks Wires tapped", "tap btnSubmit"));
            Assert.Contains("alert \"Alert!\": Please give rating", last);
        }

        [Fact]
        public void AppFeedbackFromAnEmailWithALongerSuffixIsThanked()
        {
            // Logs in on the normal portal, then runs on a portal where the stored e-mail ends in
            // a longer suffix, which the form must accept.
            var data = Phone.LoggedIn(portal);
            using (var own = Portal.Edited(json => json.Replace("ramesh.verma@example.in", "ramesh.verma@example.info")))
            {
                var last = Phone.Last(Phone.Run(own, data, "tap btnClosePopUp", "menu Feedback", "pick pkrCANumber 060000000038",
                    "pick pkrFeedbackType App Related", "type edtRemarks App is slow", "tap btnStart4", "tap btnSubmit"));
                Assert.Contains("alert \"Alert!\": Thank You For Your Feedback", last);
            }
        }

        [Fact]
        public void FeedbackTheServerRefusesIsReportedAsWentWrong()
        {
            // The server data lose the name, so the server refuses the feedback. The app reports
            // the failure and keeps the typed remarks.
            using (var own = Portal.Edited(json => json.Replace("\"Name\": \"Ramesh Kumar Verma\"", "\"Name\": \"\"")))
            {
                var last = Phone.Last(Phone.Run(own, Phone.LoggedIn(own), "tap btnClosePopUp", "menu Feedback", "pick pkrCANumber 060000000038",
                    "pick pkrFeedbackType Billing", "type edtRemarks Bill came late", "tap btnStart3", "tap btnSubmit"));
                Assert.Contains("alert \"Alert!\": Sorry, Something Went Wrong", last);
                Assert.Contains("editor edtRemarks []: Bill came late", last);
            }
        }

        [Fact]
        public void ProfileShowsTheDetailsAndThePopupChangesTheEmail()
        {
            using (var own = Portal.Edited(json => json))
            {
                // Logs in with the second mobile and picks its CA. The e-mail popup rejects an
                // address whose domain has no dot suffix, then accepts a full one. After back, the
                // profile is opened again.
                var screens = Phone.Run(own, Phone.LoggedIn(own, "9123456780"), "tap btnClosePopUp", "pick pickerCA 110000007788", "menu My Profile",
                    "tap edtProfile", "tap lblAddEmail", "type edtEmail arif@khan", "tap btnSubmit", "answer OK",
                    "type edtEmail arif.khan@mail.khan.info", "tap btnSubmit", "answer OK", "back", "menu My Profile");
                // The first profile screen still shows the e-mail on record.
                var profile = Phone.After(screens, "menu My Profile");
                Assert.Contains("label lblFirstLastName: Mohd Khan", profile);
                Assert.Contains("label lblEmail: arif.khan@example.in", profile);
                Assert.Contains("label lblMobNo: 9123456780", profile);
                Assert.Contains("alert \"Alert!\": Enter valid email id", Phone.After(screens, "tap btnSubmit"));
                Assert.Contains("alert \"Alert!\": Request Registered Successfully", screens);
                // Going back leaves the popup closed.
                Assert.DoesNotContain("page EditAddEmailPopup", Phone.After(screens, "back"));
                // The reopened profile shows the new e-mail.
                Assert.Contains("label lblEmail: arif.khan@mail.khan.info", Phone.Last(screens));
            }
        }

        [Fact]
        public void HindiProfileOfACATheServerDoesNotKnow()
        {
            // Logs in on the normal portal, then uses one where the first CA is renamed, so the
            // server doesn't know the CA the phone picks.
            var data = Phone.LoggedIn(portal);
            using (var own = Portal.Edited(json => json.Replace("\"Ca\": \"060000000038\"", "\"Ca\": \"060000000039\"")))
            {
                var screens = Phone.Run(own, data, "tap btnClosePopUp", "pick pickerCA 060000000038", "answer OK", "tap HinLang", "answer ठीक है", "menu मेरी प्रोफाइल",
                    "answer ठीक है", "tap edtProfile", "tap lblAddEmail", "type edtEmail ramesh.v@gmail.com", "tap btnSubmit", "answer ठीक है");
                // Opening the profile in Hindi alerts that no profile is available. The e-mail
                // request that follows isn't registered, and the popup is closed afterwards.
                Assert.Contains("alert \"चेतावनी\": वर्तमान में प्रोफ़ाइल उपलब्ध नहीं है", Phone.After(screens, "menu मेरी प्रोफाइल"));
                Assert.Contains("alert \"चेतावनी\": अनुरोध पंजीकृत नहीं है", Phone.After(screens, "tap btnSubmit"));
                Assert.DoesNotContain("page EditAddEmailPopup", Phone.Last(screens));
            }
        }
    }
}

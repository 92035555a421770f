/*
 * Drives the field pages through the Phone runner: a safety report, a street-light complaint, the
 * nearest payment center in its web view, and the smart-meter dashboard. Runs feed GPS fixes ("gps
 * lat lon" or "gps nofix") and photo files written by Photo. They then read single screens with
 * Phone.After or Phone.Last and check alerts, cleared forms and that no "loading:" line is left.
 * Two tests run under a German locale, whose decimal comma must not reach coordinates in URLs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace VELTEZA.Tests
{
    /// <summary>Safety report, street light, nearest payment center and smart meter, through the device.</summary>
    [Collection("phone")]
    public class FieldTests
    {
        readonly Portal portal;

        public FieldTests(Portal portal)
        {
            this.portal = portal;
        }

        [Fact]
        public void SafetyReportIsPostedAndTheFormCleared()
        {
            var data = Phone.LoggedIn(portal);
            // The photo command takes the file written by Photo, and attaching it shows img1,
            // which the clear after OK must remove again.
            var screens = Phone.Run(portal, data, "tap btnClosePopUp", "gps 26.85 80.95", "tap btnSafety",
                "type edtDescription Wire hanging low", "type edtEmail ram@mail.com", "type edtRemark Near the school",
                "photo " + Photo(data), "tap btnAttachGallary", "tap btnSubmit", "answer OK");
            Assert.Contains("image img1 (picture)", Phone.After(screens, "tap btnAttachGallary"));
            Assert.Contains("alert \"Alert!\": Issue Posted Sucessfully.", Phone.After(screens, "tap btnSubmit"));
            var last = Phone.Last(screens);
            // The trailing "\n" pins an empty value at the end of its line, so any leftover text
            // fails these asserts.
            Assert.Contains("editor edtDescription []: \n", last);
            Assert.Contains("entry edtEmail []: \n", last);
            Assert.DoesNotContain("image img1", last);
        }

        [Fact]
        public void SafetyReportNeedsDescriptionAndValidEmail()
        {
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap btnSafety", "tap btnSubmit", "answer OK",
                "type edtDescription Wire hanging low", "type edtEmail ram@mail", "tap btnSubmit", "answer OK",
                "type edtEmail ram@mail.online", "tap btnSubmit");
            Assert.Contains("alert \"Alert!\": Please Enter Description", screens);
            Assert.Contains("alert \"Alert!\": Enter valid email id", screens);
            Assert.Contains("alert \"Alert!\": Please enter remarks", Phone.Last(screens));
        }

        [Fact]
        public void SafetyReportWithoutFixHidesTheLoaderAndSaysItFailed()
        {
            var data = Phone.LoggedIn(portal);
            // The fix is lost before the page opens, so the post must fail, keep what was typed
            // and hide its loader.
            var last = Phone.Last(Phone.Run(portal, data, "tap btnClosePopUp", "gps nofix", "tap btnSafety",
                "type edtDescription Wire hanging low", "type edtEmail ram@mail.com", "type edtRemark Near the school",
                "photo " + Photo(data), "tap btnAttachGallary", "tap btnSubmit"));
            Assert.Contains("alert \"Alert!\": Issue Posted Failed.", last);
            Assert.Contains("entry edtEmail []: ram@mail.com", last);
            Assert.DoesNotContain("loading:", last);
        }

        [Fact]
        public void StreetLightComplaintIsRegisteredAndTheNextPhotoShows()
        {
            var data = Phone.LoggedIn(portal);
            string photo = "photo " + Photo(data);
            // German locale with a fix at 26.85 80.95: the pole picker must offer LKO-SL-0101 but
            // not LKO-SL-0210, and picking a pole type shows that type's image.
            var screens = Phone.RunIn("de_DE.UTF-8", portal, data, "tap btnClosePopUp", "pick pickerCA 060000000038", "gps 26.85 80.95", "tap btnStreetLight",
                "pick pkrPoleTypeImg IRON_LED", "pick pkrPoleType LKO-SL-0101 Near Hanuman Mandir", "type edtRemark Opposite temple",
                photo, "tap btnCamera", "tap btnSubmit", "answer OK", photo, "tap btnAttachGalary");
            var page = Phone.After(screens, "tap btnStreetLight");
            Assert.Contains("picker pkrPoleType []: LKO-SL-0101 Near Hanuman Mandir", page);
            Assert.DoesNotContain("LKO-SL-0210", page);
            Assert.Contains("image imgPoleType (IRON_LED.png)", Phone.After(screens, "pick pkrPoleTypeImg IRON_LED"));
            // The notification number is read from the alert and must match the line the portal
            // records, which carries the CA, the consumer name, the remarks and the picked pole.
            var no = Regex.Match(Phone.After(screens, "tap btnSubmit"), "alert \"Alert!\": Street light complaint registered. Notification No: (\\d+)").Groups[1].Value;
            Assert.NotEmpty(no);
            Assert.Contains("Street light notification " + no + ": CANumber:060000000038,Name:Ramesh Kumar Verma,Remarks:Opposite temple,poleNo:LKO-SL-0101 Near Hanuman Mandir", portal.Output);
            // After OK the photo and its remove button are gone, and a second photo attached
            // through btnAttachGalary takes img1 again.
            Assert.DoesNotContain("imgRemove", Phone.After(screens, "answer OK"));
            Assert.Contains("image img1 (picture)", Phone.Last(screens));
        }

        [Fact]
        public void StreetLightSubmitWithoutFixHidesTheLoader()
        {
            var data = Phone.LoggedIn(portal);
            // The fix holds while the page loads its poles and is lost only before Submit, so the
            // failure comes from the post itself, and the page stays open.
            var last = Phone.Last(Phone.Run(portal, data, "tap btnClosePopUp", "gps 26.85 80.95", "tap btnStreetLight",
                "pick pkrPoleTypeImg PCC_LED", "pick pkrPoleType LKO-SL-0102 Opp City Public School", "type edtRemark School gate",
                "photo " + Photo(data), "tap btnCamera", "gps nofix", "tap btnSubmit"));
            Assert.Contains("page StreetLightComplaintsPage", last);
            Assert.Contains("alert \"Alert!\": Complaint Posted Failed.. Please Try Again", last);
            Assert.DoesNotContain("loading:", last);
        }

        [Fact]
        public void StreetLightWithoutFixSaysNoPoleNumberIsAvailable()
        {
            // Without a fix no poles are loaded: the picker stays empty, and the alert takes the
            // loader's place.
            var last = Phone.Last(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "gps nofix", "tap btnStreetLight"));
            Assert.Contains("picker pkrPoleType []: \n", last);
            Assert.Contains("alert \"Alert!\": Pole Number is Not Available.", last);
            Assert.DoesNotContain("loading:", last);
        }

        [Fact]
        public void NearestPaymentCenterThroughCaAndGps()
        {
            // Under the German locale the GPS URL must still carry 26.85 and 80.95 with dots;
            // reopening the page from the menu after back shows the CA-based URL again.
            var screens = Phone.RunIn("de_DE.UTF-8", portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "pick pickerCA 060000000038", "gps 26.85 80.95",
                "tap btnNearestPayCenter", "tap btnThroughGPS", "back", "menu Nearest Payment Center");
            string throughCa = "web webView: https://consumer-portal.example/urlnav.aspx?un=200&cn=59999947809";
            Assert.Contains(throughCa, Phone.After(screens, "tap btnNearestPayCenter"));
            Assert.Contains("web webView: https://consumer-portal.example/urlnav.aspx?un=500&lt=26.85&lg=80.95", Phone.After(screens, "tap btnThroughGPS"));
            Assert.Contains("page NearestPaymentCenterPage", Phone.Last(screens));
            Assert.Contains(throughCa, Phone.Last(screens));
        }

        [Fact]
        public void NearestPaymentCenterNeedsGps()
        {
            // No gps command is given, so there is no fix: the page does not open, and the
            // dashboard offers the settings instead.
            var last = Phone.Last(Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "tap btnNearestPayCenter"));
            Assert.Contains("page DashboardPage", last);
            Assert.Contains("alert \"Alert!\": Please Enable GPS  [Open Setting][No]", last);
        }

        [Fact]
        public void SmartMeterDashboardOpensItsPages()
        {
            // Consumption is tapped once before a meter is picked, which gives the toast, and once
            // after picking 5100234568; each page is left with back before the next button.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "pick pickerCA 060000000038", "tap btnSmartMeter",
                "tap btnConsumption", "pick pickerMeter 5100234568", "tap btnConsumption", "back", "tap btnAlerts", "back",
                "tap btnOutage", "back", "tap btnMDMMoreDetail");
            Assert.Contains("picker pickerMeter []: 5100234567 | 5100234568", Phone.After(screens, "tap btnSmartMeter"));
            Assert.Contains("toast: Please select meter number", screens);
            Assert.Contains("web webView: https://www.consumer-portal.example/smartmeter_portal/SmartMeter.aspx?CN=59999947809", screens);
            Assert.Contains("web webView: https://www.consumer-portal.example/smartmeter_portal/UnbilledCons.aspx?CN=59999947809", screens);
            Assert.Contains("web webView: https://www.consumer-portal.example/smartmeter_portal/midnightdetails.aspx?CN=59999947809", screens);
            Assert.Contains("web webView: https://www.consumer-portal.example/smartmeterportal/Webforms/HomeMain.aspx?CN=60000000038", Phone.Last(screens));
        }

        [Fact]
        public void SmartMeterWithOneMeterNeedsNoPicker()
        {
            // Regex.Replace with a count of 1 fills only the first empty SmartMeters list; the
            // test expects that list to belong to 110000004512 and also logs in against this
            // edited portal.
            using (var edited = Portal.Edited(json => new Regex("\"SmartMeters\": \\[\\]").Replace(json,
                "\"SmartMeters\": [{\"SMNumber\": \"5100777001\", \"SMname\": \"Smart Meter 1\", \"Status\": \"Active\", \"Alerts\": []}]", 1)))
            {
                var screens = Phone.Run(edited, Phone.LoggedIn(edited), "tap btnClosePopUp", "pick pickerCA 110000004512", "tap btnSmartMeter", "tap btnConsumption");
                // With a single meter no picker is shown, and Consumption opens directly.
                Assert.DoesNotContain("pickerMeter", Phone.After(screens, "tap btnSmartMeter"));
                Assert.Contains("web webView: https://www.consumer-portal.example/smartmeter_portal/SmartMeter.aspx?CN=109999952283", Phone.Last(screens));
            }
        }

        [Fact]
        public void NoSmartMeterShowsNotInstalled()
        {
            // The same button is tapped from the dashboard and again from My Account; the first
            // gives a toast on the dashboard, the second No Data Found on My Account.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "pick pickerCA 110000004512", "tap btnSmartMeter",
                "menu My Account", "tap btnSmartMeter");
            var dashboard = Phone.After(screens, "tap btnSmartMeter");
            Assert.Contains("page DashboardPage", dashboard);
            Assert.Contains("toast: Smart Meter is not currently installed against this CA number", dashboard);
            Assert.Contains("page MyAccountPage", Phone.Last(screens));
            Assert.Contains("toast: No Data Found", Phone.Last(screens));
        }

        /// <summary>A small PNG in the phone's data folder, for the device's photo command.</summary>
        static string Photo(string data)
        {
            // Writes the bytes afresh on each call, replacing any earlier photo.png in the folder,
            // and returns the full path that the photo command needs.
            string file = Path.Combine(data, "photo.png");
            File.WriteAllBytes(file, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR42mOQi1qAFTEMLQkAOd1GATzaamsAAAAASUVORK5CYII="));
            return file;
        }
    }
}

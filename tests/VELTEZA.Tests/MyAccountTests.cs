/*
 * Drives the My Account screens end to end. Most tests log in, close the opening popup, open My
 * Account and pick a CA, then replay their own commands through Phone.Run. They assert on the
 * screen text that comes back and on the phone's saved preferences file. Tests that change the
 * server data wrap Portal.Edited in a using block, so the edited instance is disposed when the
 * test ends. Two tests skip the screen run: they build a view or page directly after Headless.Init
 * and drive its controls, the smart meter one first pointing the static smart meter base URL at
 * the portal. The "phone" collection keeps these tests from running in parallel with the other
 * classes that set the same static values.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;

namespace VELTEZA.Tests
{
    [Collection("phone")]
    public class MyAccountTests
    {
        /// <summary>
        /// Server fixture handed in through the constructor. Every test that needs no edited data
        /// runs against it.
        /// </summary>
        readonly Portal portal;

        public MyAccountTests(Portal portal)
        {
            this.portal = portal;
        }

        /// <summary>My Account from the side menu with the CA picked, then the commands; the screens and the phone's preferences.</summary>
        static string[] Account(Portal portal, string ca, params string[] commands)
        {
            // The data directory Phone.LoggedIn returns is passed to the run, and is read again
            // afterwards for its preferences file.
            string data = Phone.LoggedIn(portal);
            // The fixed prefix closes the popup, opens My Account, picks the CA and waits 1000, so
            // the account has loaded before the caller's commands run. Tests find that point by
            // searching for "> wait 1000".
            var screens = Phone.Run(portal, data, new[] { "tap btnClosePopUp", "menu My Account", "pick pickerCA " + ca, "wait 1000" }.Concat(commands).ToArray());
            // Single throws unless shared_prefs holds exactly one file, so a run that writes no
            // preferences, or several files, fails here rather than in an assertion. Element 0 is
            // the screen log and element 1 is that file's text.
            return new[] { screens, File.ReadAllText(Directory.GetFiles(Path.Combine(data, "shared_prefs")).Single()) };
        }

        static int Rows(string screen, string list)
        {
            // Counts the rows under the header "list <name>:". Each row starts on a new line with
            // four spaces and a bracketed index, as in "\n    [3]". Counting runs from the header
            // to the end of the text, so callers first cut the log down to the screen they want. A
            // missing header makes IndexOf return -1, and Substring then throws.
            return Regex.Matches(screen.Substring(screen.IndexOf("list " + list + ":")), @"\n    \[\d+\]").Count;
        }

        [Fact]
        public void PickedCAShowsOutstandingStoresBPAndContractAndPayNowOpensThePayPage()
        {
            var run = Account(portal, "060000000038", "tap btnInstaPay");
            // IndexOf finds the first "> wait 1000", which is the wait Account adds after picking
            // the CA, so the bill checks only look at screens after the account loaded.
            var account = run[0].Substring(run[0].IndexOf("> wait 1000"));
            Assert.Contains("lblBillMonthValue: Dec-2026", account);
            Assert.Contains("lblDueDateValue: 20-12-2026", account);
            Assert.Contains("₹  2296.00", account);
            // run[1] is the preferences XML, where BP and ContractNum of the picked CA are kept as
            // string entries.
            Assert.Contains("<string name=\"BP\">1000456721</string>", run[1]);
            Assert.Contains("<string name=\"ContractNum\">4000038001</string>", run[1]);
            // The last screen comes after tapping btnInstaPay: a web view on the pay page that
            // carries the CA's cn parameter.
            Assert.Contains("web webView: https://consumer-portal.example/urlnav.aspx?un=100&cn=59999947809", Phone.Last(run[0]));
        }

        [Fact]
        public void BillHistoryShowsTheLastSixBillsNewestFirstAndARowOpensTheBill()
        {
            // [0] keeps only the screen log. The trailing "row lstBill 0" opens the newest bill.
            var screens = Account(portal, "060000000038", "tap btnBillHistory", "wait 1500", "row lstBill 0")[0];
            // LastIndexOf starts at the final BillHistoryPage screen, so Rows counts that list
            // rather than an earlier rendering. Six rows, [0] to [5], mean six bills, newest
            // first.
            var list = screens.Substring(screens.LastIndexOf("page BillHistoryPage"));
            Assert.Contains("[0] 05.12.26 | Rs. | 2086.00", list);
            Assert.Contains("[5] 05.07.26 | Rs. | 2294.00", list);
            Assert.Equal(6, Rows(list, "lstBill"));
            // The last screen is the bill opened from row 0, identified by its bill number.
            Assert.Contains("lblbillnumber: 50100380007", Phone.Last(screens));
        }

        [Fact]
        public void ConsumptionHistoryListsTheFirstMeterOpensAReadingAndDrawsTheGraph()
        {
            // Row 0 opens a reading, back returns to the list, and btnGraphView draws the graph,
            // so the last screen is the chart.
            var screens = Account(portal, "060000000038", "tap btnConsumptionHistory", "wait 2000", "row lstvConsumption 0", "back", "tap btnGraphView")[0];
            // The meter picker lists both meters and starts on the first one.
            Assert.Contains("picker pkrMeter []: 10023451 | 10023452   (selected: 10023451)", screens);
            Assert.Contains("[0] 30.11.26 | 17139 KWH", screens);
            Assert.Contains("lblUnits: 268.00", screens);
            var graph = Phone.Last(screens);
            Assert.Contains("chart bar:", graph);
            // The chart holds six bars, with [0] the oldest month and [5] the newest. The newest
            // bar's 268 matches the units shown in the reading's detail.
            Assert.Contains("[0] Jun-26 | 298", graph);
            Assert.Contains("[5] Nov-26 | 268", graph);
        }

        [Fact]
        public void ReadingsFetchedAgainAfterASyncAreStoredOnce()
        {
            // Opens consumption history, syncs, switches to the other CA and back, then opens the
            // history twice more, so the same readings are fetched again several times.
            var screens = Account(portal, "060000000038", "tap btnConsumptionHistory", "wait 2000", "back", "menu Sync", "wait 1000",
                "pick pickerCA 110000004512", "pick pickerCA 060000000038", "wait 1000", "tap btnConsumptionHistory", "wait 2000", "back", "tap btnConsumptionHistory", "wait 2000")[0];
            // Six rows on the last screen show each reading was kept once. Storing the readings
            // again on a later fetch would raise the count, for example to 12 after one extra
            // copy.
            Assert.Equal(6, Rows(Phone.Last(screens), "lstvConsumption"));
        }

        [Fact]
        public void ConsumptionGraphColoursEveryBar()
        {
            // Headless.Init is called before any Xamarin.Forms view is built here.
            Headless.Init();
            var view = new ConsumptionView();
            // Fourteen consecutive months, all with the value 100, give indexes 0 to 13: two more
            // than twelve.
            view.GetBarchartValue(Enumerable.Range(0, 14).Select(i => new ClsConsumptionNew { Adattats = new DateTime(2025, 10, 1).AddMonths(i), Dummy5 = "100" }).ToList());
            // lytMain must hold exactly one child, the CustomBar, whose _BarValue has one entry
            // per month passed in.
            var bars = ((CustomBar)view.FindByName<StackLayout>("lytMain").Children.Single())._BarValue;
            // Skip(12) keeps only bars 12 and 13. The check is that the bars after the first
            // twelve still get colours, these two in this order.
            Assert.Equal(new[] { "#25B7DC", "#E9C41A" }, bars.Skip(12).Select(b => b.Color));
        }

        [Fact]
        public void PaymentHistoryListsTheCAsPaymentsNewestFirstAndARowOpensThePayment()
        {
            // Row 0 opens the newest payment, so the detail checks below match the first list
            // row's amount and date.
            var screens = Account(portal, "060000000038", "tap btnPaymentHistory", "wait 1500", "row lstPayment 0")[0];
            Assert.Contains("[0] 17.11.2026 | 1772.00 | Cash Counter", screens);
            Assert.Contains("[5] 15.06.2026 | 2398.00 | Online", screens);
            var detail = Phone.Last(screens);
            Assert.Contains("lblAmount: 1772", detail);
            Assert.Contains("lblBillType: Actual", detail);
            Assert.Contains("lblPayDate: 17.11.2026", detail);
        }

        [Fact]
        public void CachedPaymentsShowAtOnceAndEachCAKeepsItsOwn()
        {
            // Opens the payment history for the first CA, then for the second, then for the first
            // again. The final tap has no wait after it.
            var screens = Account(portal, "060000000038", "tap btnPaymentHistory", "wait 1500", "back", "pick pickerCA 110000004512", "wait 1000",
                "tap btnPaymentHistory", "wait 1500", "back", "pick pickerCA 060000000038", "wait 1000", "tap btnPaymentHistory")[0];
            // The second CA's newest payment shows up in the log from its own visit.
            Assert.Contains("[0] 15.11.2026 | 1033.00 | Online", screens);
            // Even without a wait, the last screen already shows the first CA's newest payment. So
            // the list comes from what the app kept for that CA, not from the other CA's list.
            Assert.Contains("[0] 17.11.2026 | 1772.00 | Cash Counter", Phone.Last(screens));
        }

        [Fact]
        public void NoPaymentsSaysDataNotAvailable()
        {
            // Regex.Replace empties every "Payments" array in the server data; the pattern runs
            // from "Payments": [ to the next ]. The CA is left with no payment records.
            using (var edited = Portal.Edited(json => Regex.Replace(json, "\"Payments\": \\[[^\\]]*\\]", "\"Payments\": []")))
            {
                // With an empty list, tapping Payment History ends on the alert instead of a list.
                Assert.Contains("alert \"Alert!\": Data Not Available", Phone.Last(Account(edited, "060000000038", "tap btnPaymentHistory", "wait 1500")[0]));
            }
        }

        [Fact]
        public void ReadingComplaintFromTheBillingButtonAsksForThePhotoThenCreatesTheNotification()
        {
            // Phone.NewData supplies a directory for the image file that the "photo" command hands
            // to the camera.
            string photo = Path.Combine(Phone.NewData(), "meter.png");
            File.WriteAllBytes(photo, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAD0lEQVR42mP4gAMwDC0JAFTitAEFRmaZAAAAAElFTkSuQmCC"));
            // The identity edit leaves the data unchanged. The run goes against the returned
            // instance, which is disposed at the end of the block, so the notification it creates
            // goes there.
            using (var edited = Portal.Edited(json => json))
            {
                // The complaint is reached from the billing button. The first submit has no photo,
                // so the app alerts. The second submit goes through only after "answer OK", the
                // photo command and btnCamera.
                var screens = Account(edited, "060000000038", "tap btnComplaint", "tap btnBillingMetrCompl", "pick pkrComplaintType Reading Request/Wrong Reading",
                    "pick pkrCompSubType Wrong Reading", "type edtActualReading 17400", "type edtMDI 2", "type edtRemarks Reading too high", "tap btnSubmit", "answer OK",
                    "photo " + photo, "tap btnCamera", "tap btnSubmit")[0];
                // The type picker offers three complaint types, and choosing the wrong reading
                // type gives two subtypes.
                Assert.Contains("picker pkrComplaintType []: Bill Not Received | Reading Request/Wrong Reading | Meter Defective", screens);
                Assert.Contains("picker pkrCompSubType []: No Reading | Wrong Reading", screens);
                Assert.Contains("alert \"Alert!\": Please Capture Image", screens);
                // The last screen shows the number of the created notification.
                Assert.Contains("Notification has been created successfully\n\nYour notification number is :300000000101", Phone.Last(screens));
            }
        }

        [Fact]
        public void ReadingComplaintOnThePageAsksForANewPhotoForTheNextOne()
        {
            string photo = Path.Combine(Phone.NewData(), "meter.png");
            File.WriteAllBytes(photo, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAD0lEQVR42mP4gAMwDC0JAFTitAEFRmaZAAAAAElFTkSuQmCC"));
            using (var edited = Portal.Edited(json => json))
            {
                // Two complaints are made on the complaint page in one run; this page uses the
                // field edtRemark where the billing page uses edtRemarks. The first complaint has
                // a photo. After answering the success alert, a second one is entered without
                // taking a new photo.
                var screens = Account(edited, "060000000038", "tap btnComplaint", "pick pkrComplaint Reading/Billing/Meter Complaints",
                    "pick pkrComplaintType Reading Request/Wrong Reading", "pick pkrCompSubType Wrong Reading", "type edtActualReading 17400",
                    "type edtMDI 2", "type edtRemark Reading too high", "photo " + photo, "tap btnCamera", "tap btnSubmit", "answer OK",
                    "pick pkrComplaint Reading/Billing/Meter Complaints", "pick pkrComplaintType Reading Request/Wrong Reading",
                    "pick pkrCompSubType No Reading", "type edtActualReading 17500", "type edtMDI 3", "type edtRemark Not read", "tap btnSubmit")[0];
                Assert.Contains("Notification has been created successfully", Phone.After(screens, "tap btnSubmit"));
                // Once the second subtype is picked, the earlier photo no longer appears as img1,
                // so the first complaint's picture isn't carried over.
                Assert.DoesNotContain("image img1 (picture)", Phone.After(screens, "pick pkrCompSubType No Reading"));
                // The second submit asks for a photo again.
                Assert.Contains("alert \"Alert!\": Please Capture Image", Phone.Last(screens));
            }
        }

        [Fact]
        public void EBillGoesToTheEmailOnRecordAndUpdateContactRegistersAValidEmail()
        {
            using (var edited = Portal.Edited(json => json))
            {
                // Stops the paper bill. Then, in Update Contact, it first submits an address with
                // nothing after the @, answers the alert, and submits a full one.
                var screens = Account(edited, "060000000038", "tap btnGetEbill", "tap btnStopPaper", "answer OK", "tap btnUpdateContactDetail",
                    "type edtEmail ramesh@", "tap btnSubmit", "answer OK", "type edtEmail ramesh.kv@mail.example.info", "tap btnSubmit")[0];
                // The e-bill message names the CA and the e-mail already on record, not the one
                // typed later.
                Assert.Contains("Paper bill stopped for CA 060000000038. E-bill will be sent to ramesh.verma@example.in", screens);
                Assert.Contains("alert \"Alert!\": Enter valid email id", screens);
                Assert.Contains("alert \"Alert!\": Request Registered Successfully", Phone.Last(screens));
            }
        }

        [Fact]
        public void EBillWithoutAnEmailAsksForAnUpdate()
        {
            // The second CA has no e-mail on record, so stopping the paper bill asks for an update
            // instead.
            Assert.Contains("Your Email ID is Not Available", Phone.Last(Account(portal, "110000004512", "tap btnGetEbill", "tap btnStopPaper")[0]));
        }

        [Fact]
        public void SmartMeterOpensTheCAsMetersOrSaysNoDataFound()
        {
            // Opens Smart meter for the first CA, then, after back and a CA switch, for the
            // second.
            var screens = Account(portal, "060000000038", "tap btnSmartMeter", "back", "pick pickerCA 110000004512", "wait 1000", "tap btnSmartMeter")[0];
            // The first CA lists two meters.
            Assert.Contains("picker pickerMeter []: 5100234567 | 5100234568", screens);
            // The second CA has none, and this is reported only as a toast.
            Assert.Contains("toast: No Data Found", Phone.Last(screens));
        }

        /// <summary>A date picked in its dialog: the picker takes focus, gets the date, then loses focus as the dialog closes.</summary>
        static void PickDate(DatePicker picker, DateTime date)
        {
            // IsFocused is read-only, so it is set through IElementController.SetValueFromRenderer
            // with its property key, as a platform renderer would. Setting true and then false
            // raises Focused and then Unfocused on the picker.
            var controller = (IElementController)picker;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            // The date is set between the two focus changes, so handlers that run on losing focus
            // see the new date.
            picker.Date = date;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        [Fact]
        public void SmartMeterConsumptionKeepsThePickedDayAndMonthAndPreviousLeavesNextUsable()
        {
            Headless.Init();
            // Points the static smart meter base URL at the portal, which the page fetches from.
            URLS.BaseURL_Test_SmartMeter = portal.Url + "/appweb/consumerdetails.asmx/";
            // Built for the first CA and its first meter.
            var page = new SmartPrepaidConsumptionPage("060000000038", "5100234567");
            var factor = page.FindByName<XPicker>("picSelectFactor");
            var day = page.FindByName<DatePicker>("pkrFromDate");
            var month = page.FindByName<DatePicker>("pkrToDate");
            // radioSingle with factor 0 works on pkrFromDate, and a date picked three days back
            // must be kept.
            page.FindByName<CustomRadioButton>("radioSingle").Checked = true;
            factor.SelectedIndex = 0;
            PickDate(day, DateTime.Today.AddDays(-3));
            Assert.Equal(DateTime.Today.AddDays(-3), day.Date);
            // Switching to radioMultiple and factor 1 works on pkrToDate, which starts on today.
            page.FindByName<CustomRadioButton>("radioMultiple").Checked = true;
            factor.SelectedIndex = 1;
            Assert.Equal(DateTime.Today, month.Date);
            // A month picked eleven months back must be kept.
            PickDate(month, DateTime.Today.AddMonths(-11));
            Assert.Equal(DateTime.Today.AddMonths(-11), month.Date);
            ((IButtonController)page.FindByName<Button>("btnPrevious")).SendClicked();
            // btnPrevious moved the month one step further back, from -11 to -12 months.
            Assert.Equal(DateTime.Today.AddMonths(-12), month.Date);
            // NextBtn stays enabled, since the month is now behind today.
            Assert.True(page.FindByName<Button>("NextBtn").IsEnabled);
            // Setting factor back to 0 must leave the month date and NextBtn as they were.
            factor.SelectedIndex = 0;
            Assert.Equal(DateTime.Today.AddMonths(-12), month.Date);
            Assert.True(page.FindByName<Button>("NextBtn").IsEnabled);
        }

        [Fact]
        public void PayNowWithoutACASaysSo()
        {
            // Runs without the Account prefix, so no CA is picked before Pay Now is tapped.
            var screens = Phone.Run(portal, Phone.LoggedIn(portal), "tap btnClosePopUp", "menu My Account", "tap btnInstaPay");
            Assert.Contains("alert \"Alert!\": CA number not available", Phone.Last(screens));
        }
    }
}

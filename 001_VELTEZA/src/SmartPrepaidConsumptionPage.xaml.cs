/*
 * Shows a smart meter's consumption either for one day (the "Half Hourly" option) or for one month
 * (the "Daily" option), lets the user page through days or months, and switches between a list and
 * a bar chart. Choosing a mode radio decides which date layout is visible and rebuilds the factor
 * picker. Choosing a factor maps its text to a one-letter code and fetches data for the date in
 * the visible layout. Each fetch splits every '#'-separated reply line into
 * ClsSmartMeterConsumption rows, stores them in _listConsumptionTemp and pushes them into the list
 * view's model, and the Graph button turns that stored list into bars on one reused CustomBar.
 * Next and Previous move the visible picker by a day or a month and either refetch or toggle Next,
 * while all text is Hindi when DashboardPage.Lang is "hi" and English otherwise.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class SmartPrepaidConsumptionPage : ContentPage
    {
        /// <summary>
        /// Moved by one in the day-step handlers and set back to zero by ResetsCounterDaily, which
        /// runs on mode changes and when either date picker loses focus.
        /// </summary>
        int counterForDays;
        /// <summary>
        /// Number of month steps. Factor_SelectedIndexChanged counts up; the month picker is not
        /// moved by it.
        /// </summary>
        int counterForMonths;
        /// <summary>
        /// Set to 1 on the day path and 30 on the month path; being public and static, the value is
        /// shared by every instance of the page and outlives it.
        /// </summary>
        public static int DailORMonthly = 0;
        /// <summary>
        /// Bars rebuilt from scratch by GetBarchartValue on every Graph press; it is cleared first
        /// so bars from an earlier result never mix in.
        /// </summary>
        List<ClsBarChartModel> _tempBarList = new List<ClsBarChartModel>();
        /// <summary>
        /// CA number given to the constructor; the fetches below build their queries from the meter
        /// number only.
        /// </summary>
        string CaNumber = string.Empty;
        /// <summary>
        /// Meter number as given; leading zeros are stripped by TrimMeterNumber each time a query
        /// is built, not here.
        /// </summary>
        string Meter_Number = string.Empty;
        /// <summary>
        /// Points to the most recently constructed page, because each constructor call overwrites
        /// it.
        /// </summary>
        public static SmartPrepaidConsumptionPage _current;
        /// <summary>
        /// A single chart control created in the constructor; GetBarchartValue only swaps its
        /// values and re-adds it to lytBar.
        /// </summary>
        CustomBar bar;
        /// <summary>
        /// True after a day fetch that returned rows and false after such a month fetch;
        /// GetBarchartValue uses it to label bars by Time for a day and by Date for a month.
        /// </summary>
        bool MonthlyAndDailyFlag;

        /// <summary>
        /// One-letter factor code sent as reqtype, set by Factor_SelectedIndexChanged; it stays
        /// empty until the first choice and is not cleared when the picker is rebuilt.
        /// </summary>
        public string SelectedFactorItem = "";

        /// <summary>
        /// Rows from the last fetch that parsed at least one line; ListView_Clicked and
        /// GraphView_Clicked both read it, and a fetch with a null response or no parsed rows
        /// leaves it unchanged.
        /// </summary>
        List<ClsSmartMeterConsumption> _listConsumptionTemp = new List<ClsSmartMeterConsumption>();

        public SmartPrepaidConsumptionPage(string ca, string MeterNumber)
        {
            // Must run first, because it creates the named controls that every step below uses.
            InitializeComponent();

            BindingContext = new SmartPrepaidConsupViewModel();

            CaNumber = ca;
            Meter_Number = MeterNumber;

            // Created once here so that every chart redraw reuses the same control.
            bar = new CustomBar();
            SetUserInterface();
            // Fills the factor picker with all three factors; the mode handlers later rebuild this
            // list.
            SetPickerValue();
            ShowBarChart();
            // Neither layout is visible until a mode radio is chosen, so Next and Previous do
            // nothing, and a factor choice shows an alert instead of fetching.
            lytMonth.IsVisible = false;
            lytDate.IsVisible = false;

            _current = this;

            // Any language code other than "hi" falls through to English, here and in every other
            // language check on the page.
            if (DashboardPage.Lang == "hi")
            {
                radioSingle.DefaultText = "आधा घंटा";
                radioMultiple.DefaultText  = "दैनिक";
            }
            else
            {
                radioSingle.DefaultText = "Half Hourly";
                radioMultiple.DefaultText  = "Daily";
            }
        }

        /// <summary>
        /// On Android the prompt goes in Placeholder; on other platforms it goes in Title, with a
        /// white background. The item texts added here are compared word for word in
        /// Factor_SelectedIndexChanged, so a change to one must be made in both places.
        /// </summary>
        private void SetPickerValue()
        {
            if (Device.OS == TargetPlatform.Android)
            {
                if (DashboardPage.Lang == "hi")
                {
                    picSelectFactor.Placeholder = "कृपया प्रकार चुनें";
                }
                else
                {
                    picSelectFactor.Placeholder = "Please Select Type";
                }
            }
            else
            {
                if (DashboardPage.Lang == "hi")
                {
                    picSelectFactor.Title = "कृपया प्रकार चुनें";
                }
                else
                {
                    picSelectFactor.Title = "Please Select Type";
                }
                picSelectFactor.BackgroundColor = Color.White;                
            }

            if (DashboardPage.Lang == "hi")
            {
                picSelectFactor.Items.Add("ऊर्जा");
                picSelectFactor.Items.Add("खपत");
                picSelectFactor.Items.Add("शक्ति तत्व");
            }
            else
            {
                picSelectFactor.Items.Add("Energy");
                picSelectFactor.Items.Add("Demand");
                picSelectFactor.Items.Add("Power Factor");
            }
        }

        /// <summary>
        /// Switches to the single-day view. It shows the day picker set to today, fetches today's
        /// data if a factor was already chosen, and rebuilds the factor picker with all three
        /// factors, so Demand returns if the month view had removed it.
        /// </summary>
        private void SingleDay_CheckedChanged(object sender, EventArgs<Boolean> e)
        {
            try
            {
                // Only the checked event does work; an unchecked event, such as the one the
                // unchecking below may raise on the other option, falls through.
                if (e.Value)
                {
                    radioMultiple.TextColor = Color.FromHex("#A0CFFD");
                    radioSingle.TextColor = Color.White;
                    radioMultiple.Checked = false;

                    lytDate.IsVisible = true;
                    lytMonth.IsVisible = false;

                    ResetsCounterDaily();

                    // The value 1 marks the day mode; the month handler stores 30 instead.
                    DailORMonthly = 1;
                    // Always starts at today's date, dropping any day the user had paged to.
                    pkrFromDate.Date = DateTime.Now.Date;

                    // The item is saved before the items are cleared. Clearing resets the
                    // selection to -1.
                    var saveSelectItem = picSelectFactor.SelectedItem;

                    // With a factor already chosen, today's data is fetched straight away using
                    // the code kept in SelectedFactorItem.
                    if (picSelectFactor.SelectedIndex != -1)
                    {
                        GetDataFromService(pkrFromDate.Date, SelectedFactorItem);
                        DailORMonthly = 1;

                        // Setting the selection to null raises Factor_SelectedIndexChanged with no
                        // item, and that handler returns before any fetch.
                        picSelectFactor.SelectedItem = null;
                        picSelectFactor.Items.Clear();
                        if (Device.OS == TargetPlatform.Android)
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                picSelectFactor.Title = "कृपया प्रकार चुनें";
                            }
                            else
                            {
                                picSelectFactor.Title = "Please Select Type";
                            }
                        }
                        else
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                picSelectFactor.Placeholder ="कृपया प्रकार चुनें";
                            }
                            else
                            {
                                picSelectFactor.Placeholder = "Please Select Type";
                            }
                            picSelectFactor.BackgroundColor = Color.White;
                        }

                        // Rebuilds all three factors in the page language; the texts must match
                        // those in SetPickerValue and Factor_SelectedIndexChanged.
                        if (DashboardPage.Lang == "hi")
                        {
                            picSelectFactor.Items.Add("ऊर्जा");
                            picSelectFactor.Items.Add("खपत");
                            picSelectFactor.Items.Add("शक्ति तत्व");
                        }
                        else
                        {
                            picSelectFactor.Items.Add("Energy");
                            picSelectFactor.Items.Add("Demand");
                            picSelectFactor.Items.Add("Power Factor");
                        }

                        // Restoring the item raises Factor_SelectedIndexChanged. With lytDate
                        // visible, that handler fetches again for the picker date.
                        picSelectFactor.SelectedItem = saveSelectItem;
                    }
                    else
                    {
                        // No factor has been chosen yet, so only the picker is rebuilt and nothing
                        // is fetched until the user picks one.
                        picSelectFactor.SelectedItem = null;
                        picSelectFactor.Items.Clear();
                        if (Device.OS == TargetPlatform.Android)
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                picSelectFactor.Title = "कृपया प्रकार चुनें";
                            }
                            else
                            {
                                picSelectFactor.Title = "Please Select Type";
                            }
                        }
                        else
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                picSelectFactor.Placeholder = "कृपया प्रकार चुनें";
                            }
                            else
                            {
                                picSelectFactor.Placeholder = "Please Select Type";
                            }
                            picSelectFactor.BackgroundColor = Color.White;
                        }

                        if (DashboardPage.Lang == "hi")
                        {
                            picSelectFactor.Items.Add("ऊर्जा");
                            picSelectFactor.Items.Add("खपत");
                            picSelectFactor.Items.Add("शक्ति तत्व");
                        }
                        else
                        {
                            picSelectFactor.Items.Add("Energy");
                            picSelectFactor.Items.Add("Demand");
                            picSelectFactor.Items.Add("Power Factor");
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Switches to the month view. It shows the month picker set to today, fetches the current
        /// month if a factor was chosen, and rebuilds the factor picker with Energy and Power
        /// Factor only.
        /// </summary>
        private void MultipleDays_CheckedChanged(object sender, EventArgs<Boolean> e)
        {
            try
            {
                if (e.Value)
                {
                    radioSingle.TextColor = Color.FromHex("#A0CFFD");
                    radioMultiple.TextColor = Color.White;
                    radioSingle.Checked = false;

                    lytDate.IsVisible = false;
                    lytMonth.IsVisible = true;

                    ResetsCounterDaily();

                    // 30 marks the month mode, the same number GetDataFromServiceMonthly sends as
                    // its Refresh payload.
                    DailORMonthly = 30;
                    // Starts at today, so the first month shown is the current one.
                    pkrToDate.Date = DateTime.Now.Date;

                    // The item is restored by its text, since the list is rebuilt with two items;
                    // Demand is not among them, so it leaves no factor selected.
                    var saveSelectItem = picSelectFactor.SelectedItem;

                    if (picSelectFactor.SelectedIndex != -1)
                    {
                        // Fetches the current month with the code kept from the earlier choice,
                        // before the picker list is rebuilt.
                        GetDataFromServiceMonthly(pkrToDate.Date, SelectedFactorItem);
                        DailORMonthly = 30;

                        picSelectFactor.SelectedItem = null;
                        picSelectFactor.Items.Clear();
                        if (Device.OS == TargetPlatform.Android)
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                picSelectFactor.Title = "कृपया प्रकार चुनें";
                            }
                            else
                            {
                                picSelectFactor.Title = "Please Select Type";
                            }
                        }
                        else
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                picSelectFactor.Placeholder = "कृपया प्रकार चुनें";
                            }
                            else
                            {
                                picSelectFactor.Placeholder = "Please Select Type";
                            }
                            picSelectFactor.BackgroundColor = Color.White;
                        }

                        // Only two factors exist in this mode, so while it is active
                        // Factor_SelectedIndexChanged can only map a choice to E or P.
                        if (DashboardPage.Lang == "hi")
                        {
                            picSelectFactor.Items.Add("ऊर्जा");
                            picSelectFactor.Items.Add("शक्ति तत्व");
                        }
                        else
                        {
                            picSelectFactor.Items.Add("Energy");
                            picSelectFactor.Items.Add("Power Factor");
                        }

                        // Raises Factor_SelectedIndexChanged, which with lytMonth visible
                        // fetches again for the picker month.
                        picSelectFactor.SelectedItem = saveSelectItem;
                    }
                    else
                    {
                        // No factor has been chosen yet, so the picker is rebuilt with the two
                        // month factors and nothing is fetched.
                        picSelectFactor.SelectedItem = null;
                        picSelectFactor.Items.Clear();
                        if (Device.OS == TargetPlatform.Android)
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                picSelectFactor.Title = "कृपया प्रकार चुनें";
                            }
                            else
                            {
                                picSelectFactor.Title = "Please Select Type";
                            }
                        }
                        else
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                picSelectFactor.Placeholder="कृपया प्रकार चुनें";
                            }
                            else
                            {
                                picSelectFactor.Placeholder="Please Select Type";
                            }
                            picSelectFactor.BackgroundColor = Color.White;
                        }

                        if (DashboardPage.Lang == "hi")
                        {
                            picSelectFactor.Items.Add("ऊर्जा");
                            picSelectFactor.Items.Add("शक्ति तत्व");
                        }
                        else
                        {
                            picSelectFactor.Items.Add("Energy");
                            picSelectFactor.Items.Add("Power Factor");
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fetches data for the newly picked day when a factor is chosen, then updates Next so that
        /// it ends disabled exactly when the picker shows yesterday.
        /// </summary>
        private void PkrDaily_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                if (picSelectFactor.SelectedItem != null)
                {
                    // Uses e.NewDate, the day just picked, while the Next checks below read
                    // pkrFromDate.Date.
                    GetDataFromService(e.NewDate, SelectedFactorItem);
                    DailORMonthly = 1;

                    // Example: if today is day D, picking D-1 gives add == D and disables Next,
                    // while picking D-5 leaves Next enabled.
                    if (NextBtn.IsEnabled)
                    {
                        var add = pkrFromDate.Date.AddDays(1);

                        if (DateTime.Now.Date == add)
                        {
                            NextBtn.IsEnabled = false;
                        }
                        else
                        {
                            NextBtn.IsEnabled = true;
                        }
                    }
                }
                // Runs whether or not a factor is chosen, but only while Next is disabled, and
                // re-enables Next once the picked day is not yesterday. With no factor chosen and
                // Next enabled, nothing here changes it.
                if (!NextBtn.IsEnabled)
                {
                    var add = pkrFromDate.Date.AddDays(1);

                    if (DateTime.Now.Date == add)
                    {
                        NextBtn.IsEnabled = false;
                    }
                    else
                    {
                        NextBtn.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Follows the same pattern for months: it fetches the picked month when a factor is
        /// chosen, and keeps Next disabled only while the picker shows the current month.
        /// </summary>
        private void PkrMonthly_DateSelected(object sender, DateChangedEventArgs e)
        {
            try
            {
                if (picSelectFactor.SelectedItem != null)
                {
                    GetDataFromServiceMonthly(e.NewDate, SelectedFactorItem);
                    DailORMonthly = 30;

                    if (NextBtn.IsEnabled)
                    {
                        // Month and year are both compared, so the same month in an earlier year
                        // still counts as past and keeps Next enabled.
                        int m1 = DateTime.Now.Date.Month;
                        int m2 = pkrToDate.Date.Month;

                        int y1 = DateTime.Now.Date.Year;
                        int y2 = pkrToDate.Date.Year;

                        if (m1 == m2 && y1 == y2)
                        {
                            NextBtn.IsEnabled = false;
                        }
                        else
                        {
                            NextBtn.IsEnabled = true;
                        }
                    }
                }
                // Re-enables a disabled Next once the picker leaves the current month, even with
                // no factor chosen.
                if (!NextBtn.IsEnabled)
                {
                    int m1 = DateTime.Now.Date.Month;
                    int m2 = pkrToDate.Date.Month;

                    int y1 = DateTime.Now.Date.Year;
                    int y2 = pkrToDate.Date.Year;

                    if (m1 == m2 && y1 == y2)
                    {
                        NextBtn.IsEnabled = false;
                    }
                    else
                    {
                        NextBtn.IsEnabled = true;
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// Fetches one month of rows for the month of newDate and the given factor code, stores
        /// them, fills the list view's model and switches the page to the list. Being async void,
        /// callers do not wait for it, so fetches started back to back may finish in any order.
        /// Every exception is turned into a "No Data Found" toast inside.
        /// </summary>
        async void GetDataFromServiceMonthly(DateTime newDate, string selectedFactor = "")
        {
            try
            {
                //Resets LineGraph
                MessagingCenter.Send<SmartPrepaidConsumptionPage, int>(this, "Refresh", 30);

                // Rows are collected locally and stored only if at least one line parses, so an
                // empty reply keeps the previous data on screen.
                List<ClsSmartMeterConsumption> listConsumption = new List<ClsSmartMeterConsumption>();

                // A loading overlay covers the page while the request runs.
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }

                // The query holds the meter number without leading zeros, the month as MM.yyyy
                // (two-digit month, dot, four-digit year), mobileno and imei each sent as two
                // literal double-quote characters, and the factor code as reqtype. The day of
                // newDate is not sent, so any day in the same month gives the same request.
                var response = await WebServices.FetchSmartMeter(
                                                 "meterno=" + TrimMeterNumber(Meter_Number) + "&monthval=" + newDate.ToString("MM.yyyy") +
                                                 "&mobileno=\"\"&imei=\"\"" + "&reqtype=" + selectedFactor,
                                                 URLS.BaseURL_Test_SmartMeter,
                                                 URLS.FetchMonthlySMConsumption);

                // The overlay is hidden before parsing, so a parse error below still leaves it
                // closed.
                UserDialogs.Instance.HideLoading();
                if (response != null)
                {
                    // Each line is expected as meter#value#date#unit. Lines without '#' are
                    // skipped, and a line with fewer than four fields throws, which abandons the
                    // whole reply through the catch.
                    foreach (var item in response.@string)
                    {
                        if (item.Contains("#"))
                        {
                            string[] splited = item.Split('#');

                            // "PF".ToUpper() is just "PF". When the fourth field contains PF, only
                            // the value is kept; otherwise that field is appended after a space,
                            // so value 12.5 with KWH gives "12.5 KWH". GetBarchartValue later
                            // reads the number back from the first space-separated token.
                            if (splited[3].Contains("PF".ToUpper()))
                            {
                                listConsumption.Add(new ClsSmartMeterConsumption
                                {
                                    MeterNumber = splited[0],
                                    Consumption = splited[1],
                                    Date = splited[2],
                                    Monthly = true
                                });
                            }

                            else
                            {
                                listConsumption.Add(new ClsSmartMeterConsumption
                                {
                                    MeterNumber = splited[0],
                                    Consumption = splited[1] + " " + splited[3],
                                    Date = splited[2],
                                    Monthly = true
                                });
                            }
                        }
                    }

                    // Only a non-empty result changes the screen, and it then always opens in list
                    // mode with the list button highlighted.
                    if (listConsumption.Count > 0)
                    {
                        lytButtons.IsVisible = true;
                        boxGraphView.BackgroundColor = Color.FromHex(Colors.DashBlue);
                        boxListView.BackgroundColor = Color.FromHex("#d88a15");
                        lstView.IsVisible = true;
                        lytBar.IsVisible = false;
                        // False tells GetBarchartValue to label bars with each row's Date, because
                        // month rows carry no Time.
                        MonthlyAndDailyFlag = false;
                        // The list instance itself is stored, so setting the local variable to
                        // null further down does not affect what is stored.
                        _listConsumptionTemp = listConsumption;

                        // The list view is reached through its static CurrentInstance; when there
                        // is none, the rows stay only in _listConsumptionTemp until
                        // ListView_Clicked pushes them.
                        if (SMConsumptionListView.CurrentInstance != null)
                        {
                            // If the binding context is not an SMConsumptionVM, the cast gives
                            // null, the next line throws, and the catch shows "No Data Found" even
                            // though the rows were already stored.
                            SMConsumptionVM model = SMConsumptionListView.CurrentInstance.BindingContext as SMConsumptionVM;
                            // A fresh collection is assigned and then filled row by row, so no
                            // rows from an earlier fetch remain.
                            model.ConsumptionList = new ObservableCollection<ClsSmartMeterConsumption>();

                            foreach (var addd in _listConsumptionTemp)
                            {
                                model.ConsumptionList.Add(addd);
                            }
                        }
                    }
                }
                else
                {   
                    // A null response hides the list, the chart and the view buttons, then shows a
                    // red toast.
                    lytBar.IsVisible = false;
                    lstView.IsVisible = false;
                    lytButtons.IsVisible = false;
                    if (DashboardPage.Lang == "hi")
                    {
                        var toastConfig = new ToastConfig("कोई डेटा नहीं मिला");
                        toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                        toastConfig.SetMessageTextColor(System.Drawing.Color.White);
                        UserDialogs.Instance.Toast(toastConfig);
                    }
                    else
                    {
                        var toastConfig = new ToastConfig("No Data Found");
                        toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                        toastConfig.SetMessageTextColor(System.Drawing.Color.White);
                        UserDialogs.Instance.Toast(toastConfig);
                    }
                }
                listConsumption = null;
            }
            catch (Exception ex)
            {
                // Any exception, from the request, the parsing or the model cast, ends here with
                // the same red toast; views already changed above are not reset.
                if (DashboardPage.Lang == "hi")
                {
                    var toastConfig = new ToastConfig("कोई डेटा नहीं मिला");
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                    toastConfig.SetMessageTextColor(System.Drawing.Color.White);
                    UserDialogs.Instance.Toast(toastConfig);
                }
                else
                {
                    var toastConfig = new ToastConfig("No Data Found");
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                    toastConfig.SetMessageTextColor(System.Drawing.Color.White);
                    UserDialogs.Instance.Toast(toastConfig);
                }
            }
        }

        /// <summary>
        /// Strips leading zeros only: "000123" gives "123", "120" stays "120", and an all-zero
        /// number gives an empty string. A null meter number throws, which the fetches turn into
        /// the "No Data Found" toast.
        /// </summary>
        private string TrimMeterNumber(string mtrNumber)
        {
            return mtrNumber.TrimStart('0');
        }

        /// <summary>
        /// The single-day counterpart of GetDataFromServiceMonthly, with the same flow, storing and
        /// error handling, but it fetches one date and its rows also carry a time.
        /// </summary>
        async void GetDataFromService(DateTime newDate, string selectedFactor = "")
        {
            try
            {
                //Resets LineGraph
                MessagingCenter.Send<SmartPrepaidConsumptionPage, int>(this, "Refresh", 1);

                List<ClsSmartMeterConsumption> listConsumption = new List<ClsSmartMeterConsumption>();

                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }

                // Sdate is sent as yyyy-MM-dd (four-digit year, two-digit month and two-digit day,
                // joined by hyphens); the other fields are built as in the month request.
                var response = await WebServices.FetchSmartMeter(
                                    "meterno=" + TrimMeterNumber(Meter_Number) + "&Sdate=" + newDate.ToString("yyyy-MM-dd") +
                                    "&mobileno=\"\"&imei=\"\"" + "&reqtype=" + selectedFactor,
                                    URLS.BaseURL_Test_SmartMeter,
                                    URLS.FetchDailySMConsumption);

                UserDialogs.Instance.HideLoading();
                if (response != null)
                {
                    foreach (var item in response.@string)
                    {
                        if (item.Contains("#"))
                        {
                            // Day lines have five fields, meter#value#time#date#unit, so at least
                            // five are needed; a shorter line throws and drops the whole reply
                            // through the catch.
                            string[] splited = item.Split('#');

                            // Applies the same PF rule as the month fetch, but here the unit is
                            // the fifth field.
                            if (splited[4].Contains("PF".ToUpper()))
                            {
                                listConsumption.Add(new ClsSmartMeterConsumption
                                {
                                    MeterNumber = splited[0],
                                    Consumption = splited[1],
                                    Time = splited[2],
                                    Date = splited[3],
                                    Daily = true
                                });
                            }
                            else
                            {
                                listConsumption.Add(new ClsSmartMeterConsumption
                                {
                                    MeterNumber = splited[0],
                                    Consumption = splited[1] + " " + splited[4],
                                    Time = splited[2],
                                    Date = splited[3],
                                    Daily = true
                                });
                            }
                        }
                    }

                    // Switches to list mode as the month fetch does, but sets the flag to true so
                    // bars are labelled by Time.
                    if (listConsumption.Count > 0)
                    {
                        lytButtons.IsVisible = true;
                        MonthlyAndDailyFlag = true;
                        lstView.IsVisible = true;
                        boxGraphView.BackgroundColor = Color.FromHex(Colors.DashBlue);
                        boxListView.BackgroundColor = Color.FromHex("#d88a15");
                        lstView.IsVisible = true;
                        lytBar.IsVisible = false;
                        _listConsumptionTemp = listConsumption;

                        // Pushes the rows into the list view's model as the month fetch does, with
                        // the same outcome when the cast gives null.
                        if (SMConsumptionListView.CurrentInstance != null)
                        {
                            SMConsumptionVM model = SMConsumptionListView.CurrentInstance.BindingContext as SMConsumptionVM;
                            model.ConsumptionList = new ObservableCollection<ClsSmartMeterConsumption>();

                            foreach (var addd in _listConsumptionTemp)
                            {
                                model.ConsumptionList.Add(addd);
                            }
                        }
                    }
                }
                else
                {
                    lytBar.IsVisible = false;
                    lstView.IsVisible = false;
                    lytButtons.IsVisible = false;
                    if (DashboardPage.Lang == "hi")
                    {
                        var toastConfig = new ToastConfig("कोई डेटा नहीं मिला");
                        toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                        toastConfig.SetMessageTextColor(System.Drawing.Color.White);
                        UserDialogs.Instance.Toast(toastConfig);
                    }
                    else
                    {
                        var toastConfig = new ToastConfig("No Data Found");
                        toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                        toastConfig.SetMessageTextColor(System.Drawing.Color.White);
                        UserDialogs.Instance.Toast(toastConfig);
                    }
                }
                listConsumption = null;
            }
            catch (Exception ex)
            {
                if (DashboardPage.Lang == "hi")
                {
                    var toastConfig = new ToastConfig("कोई डेटा नहीं मिला");
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                    toastConfig.SetMessageTextColor(System.Drawing.Color.White);
                    UserDialogs.Instance.Toast(toastConfig);
                }
                else
                {
                    var toastConfig = new ToastConfig("No Data Found");
                    toastConfig.SetBackgroundColor(System.Drawing.Color.Red);
                    toastConfig.SetMessageTextColor(System.Drawing.Color.White);
                    UserDialogs.Instance.Toast(toastConfig);
                }
            }
        }

        /// <summary>
        /// Builds a local list of sample bars that is never stored or drawn.
        /// </summary>
        private void ShowBarChart()
        {
            var sampleBars = new List<ClsConsumptionNew>();

            sampleBars.Add(new ClsConsumptionNew
            {
                Adattats = new DateTime(2019, 6, 1),
                Dummy5 = "201",
            });

            sampleBars.Add(new ClsConsumptionNew
            {
                Adattats = new DateTime(2019, 7, 1),
                Dummy5 = "301",
            });

            sampleBars.Add(new ClsConsumptionNew
            {
                Adattats = new DateTime(2019, 8, 1),
                Dummy5 = "100",
            });
        }

        /// <summary>
        /// Turns consumption rows into bars for the shared CustomBar and puts that control back
        /// into lytBar. MonthlyDaily true labels bars by Time, false by Date. There is no try block
        /// here, so a null Consumption or a first token that is neither N/A nor a number throws to
        /// the caller.
        /// </summary>
        public void GetBarchartValue(List<ClsSmartMeterConsumption> listObj, bool MonthlyDaily)
        {
            _tempBarList.Clear();
            int Counter = 0;
            foreach (var item in listObj)
            {
                // Rows whose text contains KVA, which also covers KVAH, are left out and do not
                // advance Counter, so colors follow drawn bars only.
                if (!item.Consumption.Contains("KVAH") && !item.Consumption.Contains("KVA"))
                {
                    string dte = string.Empty;
                    string color = "#E9C41A";

                    if (MonthlyDaily == true)
                    {
                        dte = item.Time;
                    }
                    else
                    {
                        dte = item.Date;
                    }

                    // Colors cycle by Counter: 0, 3, 6 and so on give #25B7DC, 1, 4, 7 give
                    // #E9C41A, and 2, 5, 8 give #76B827, up to Counter 32. From Counter 33 on, no
                    // branch matches and the #E9C41A set above stays, so the 34th and 35th bars
                    // share that color.
                    if (Counter == 0)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 1)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 2)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 3)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 4)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 5)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 6)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 7)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 8)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 9)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 10)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 11)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 12)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 13)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 14)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 15)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 16)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 17)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 18)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 19)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 20)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 21)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 22)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 23)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 24)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 25)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 26)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 27)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 28)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 29)
                    {
                        color = "#76B827";
                    }
                    if (Counter == 30)
                    {
                        color = "#25B7DC";
                    }
                    if (Counter == 31)
                    {
                        color = "#E9C41A";
                    }
                    if (Counter == 32)
                    {
                        color = "#76B827";
                    }
                    // Only the first space-separated token is the value, so "12.5 KWH" gives
                    // "12.5". N/A becomes a zero-height bar, so its slot keeps its place in the
                    // chart.
                    string[] arrSplit = item.Consumption.ToString().Split(' ');
                    if (arrSplit[0] == "N/A")
                    {
                        _tempBarList.Add(new ClsBarChartModel
                        {
                            Color = color,
                            Legend = dte,
                            Value = (float)Convert.ToDouble(0),
                        });
                        Counter++;
                    }
                    else
                    {
                        _tempBarList.Add(new ClsBarChartModel
                        {
                            Color = color,
                            Legend = dte,
                            Value = (float)Convert.ToDouble(arrSplit[0]),
                        });
                        Counter++;
                    }
                }
            }

            // The same bar instance is removed and added again with its new values, rather than
            // building a new control.
            lytBar.Children.Clear();
            bar._BarValue = _tempBarList;
            bar.HorizontalOptions = LayoutOptions.FillAndExpand;
            bar.VerticalOptions = LayoutOptions.FillAndExpand;
            lytBar.Children.Add(bar);
        }



        /// <summary>
        /// Hides the navigation bar, wires the iOS back image, sizes the two view buttons and
        /// starts with the list-mode colors.
        /// </summary>
        void SetUserInterface()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            if (Device.RuntimePlatform == "iOS")
            {
                // ToolbarView.Current is shared between pages, so its recognizers are cleared
                // before this page's tap handler is added; otherwise handlers added by earlier
                // pages would stay attached too.
                ToolbarView.Current._backImage.IsVisible = true;
                var gesturerecog = new TapGestureRecognizer();
                gesturerecog.Tapped += (object sender, EventArgs e) =>
                {
                    PopPage();
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(gesturerecog);
            }
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                btnListView.FontSize = Device.GetNamedSize(NamedSize.Medium, (typeof(Label)));
                btnGraphView.FontSize = Device.GetNamedSize(NamedSize.Medium, (typeof(Label)));
                btnListView.HeightRequest = 50;
                btnGraphView.HeightRequest = 50;
            }

            // Each button gets half the shorter screen side, so 360 by 640 gives 180. When width
            // equals height neither branch runs and the width stays 0.
            double Width = 0;
            if(App.width>App.height)
            {
                Width = App.height / 2.0;
            }
            if(App.height>App.width)
            {
                Width = App.width / 2.0;
            }

            
            btnListView.WidthRequest = Width;
            btnGraphView.WidthRequest = Width;

            // List mode is marked by #d88a15 on boxListView and Colors.DashBlue on boxGraphView;
            // GraphView_Clicked swaps the two.
            boxListView.BackgroundColor = Color.FromHex("#d88a15");
            boxGraphView.BackgroundColor = Color.FromHex(Colors.DashBlue);
        }

        /// <summary>
        /// Shows the list and pushes the stored rows into the list view's model again, replacing
        /// its collection; nothing is fetched.
        /// </summary>
        void ListView_Clicked(object sender, EventArgs e)
        {
            boxListView.BackgroundColor = Color.FromHex("#d88a15");
            boxGraphView.BackgroundColor = Color.FromHex(Colors.DashBlue);

            lstView.IsVisible = true;
            lytBar.IsVisible = false;

            if (SMConsumptionListView.CurrentInstance != null)
            {
                SMConsumptionVM model = SMConsumptionListView.CurrentInstance.BindingContext as SMConsumptionVM;
                model.ConsumptionList = new ObservableCollection<ClsSmartMeterConsumption>();

                foreach (var temp in _listConsumptionTemp)
                {
                    model.ConsumptionList.Add(temp);
                }
            }
        }

        /// <summary>
        /// Shows a chart built from the last stored rows, labelled by Time or Date depending on
        /// which kind of fetch last returned rows. Nothing is fetched, so before any fetch with
        /// rows the stored list is empty and the chart has no bars.
        /// </summary>
        void GraphView_Clicked(object sender, EventArgs e)
        {
            boxGraphView.BackgroundColor = Color.FromHex("#d88a15");
            boxListView.BackgroundColor = Color.FromHex(Colors.DashBlue);

            lstView.IsVisible = false;
            lytBar.IsVisible = true;

            GetBarchartValue(_listConsumptionTemp, MonthlyAndDailyFlag);
        }

        /// <summary>
        /// Pops the current page from the master-detail page's navigation stack when its detail is
        /// a NavigationPage. PopAsync is not awaited, so the catch only sees errors raised before
        /// it returns, such as a null masterDetailInstatnce.
        /// </summary>
        void PopPage()
        {
            try
            {
                var Nav = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (Nav != null)
                {
                    Nav.PopAsync();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Runs each time the page appears, and asks the user to choose a mode while no factor is
        /// selected; the alert task is not awaited.
        /// </summary>
        protected override void OnAppearing()
        {
            if (picSelectFactor.SelectedIndex == -1)
            {
                if (DashboardPage.Lang == "hi")
                {
                    DisplayAlert("चेतावनी", "कृपया आधा घंटा या दैनिक उपभोग चुनें।", "ठीक है");
                }
                else
                {
                    DisplayAlert("Alert!", "Please select Half Hourly or Daily Consumption", "OK");
                }
            }
        }

        /// <summary>
        /// Turns the chosen factor into a code, then fetches for the day or month in the visible
        /// layout and updates Next.
        /// </summary>
        void Factor_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (Device.OS == TargetPlatform.iOS)
                {
                    picSelectFactor.BackgroundColor = Color.FromHex(Colors.DashBlue);
                }

                if (picSelectFactor.SelectedItem != null)
                {
                    // Starts from the first character of the text, which for the English items is
                    // already E, D or P; the exact-text checks below then set the same codes in
                    // either language. A text that matches none keeps its first character, and a
                    // sender that is not an XPicker makes the cast null, which the empty catch
                    // swallows.
                    SelectedFactorItem = (sender as XPicker).SelectedItem.ToString().Substring(0, 1);
                }
                else
                {
                    return;
                }

                if (DashboardPage.Lang == "hi")
                {
                    if (picSelectFactor.SelectedItem.ToString() == "ऊर्जा")
                    {
                        SelectedFactorItem = "E";
                    }
                    else if (picSelectFactor.SelectedItem.ToString() == "खपत")
                    {
                        SelectedFactorItem = "D";
                    }
                    else if (picSelectFactor.SelectedItem.ToString() == "शक्ति तत्व")
                    {
                        SelectedFactorItem = "P";
                    }
                }
                else
                {
                    if (picSelectFactor.SelectedItem.ToString() == "Energy")
                    {
                        SelectedFactorItem = "E";
                    }
                    else if (picSelectFactor.SelectedItem.ToString() == "Demand")
                    {
                        SelectedFactorItem = "D";
                    }
                    else if (picSelectFactor.SelectedItem.ToString() == "Power Factor")
                    {
                        SelectedFactorItem = "P";
                    }
                }

                // In the month view, the picker's month is fetched, and Next is disabled when that
                // month is the current one, with month and year both compared.
                if (lytMonth.IsVisible)
                {
                    // The month date is not moved here; the shown month is fetched.
                    counterForMonths++;

                    int m1 = DateTime.Now.Date.Month;
                    int m2 = pkrToDate.Date.Month;

                    int y1 = DateTime.Now.Date.Year;
                    int y2 = pkrToDate.Date.Year;

                    if (m1 == m2 && y1 == y2)
                    {
                        NextBtn.IsEnabled = false;
                        GetDataFromServiceMonthly(pkrToDate.Date, SelectedFactorItem);
                    }
                    else
                    {
                        GetDataFromServiceMonthly(pkrToDate.Date, SelectedFactorItem);
                    }
                }
                else if (lytDate.IsVisible)
                {
                    // In the day view, Next is disabled when the picked day plus one is today,
                    // meaning the picker shows yesterday: with today D and picker D-1, add == D.
                    counterForDays++;
                    var add = pkrFromDate.Date.AddDays(1);

                    if (DateTime.Now.Date == add)
                    {
                        NextBtn.IsEnabled = false;
                        GetDataFromService(pkrFromDate.Date, SelectedFactorItem);
                    }
                    else
                    {
                        GetDataFromService(pkrFromDate.Date, SelectedFactorItem);
                    }
                }
                else
                {
                    // Neither view is active, which is the state the constructor leaves, so
                    // nothing is fetched.
                    if (DashboardPage.Lang == "hi")
                    {
                        DisplayAlert("चेतावनी", "कृपया दिनांक या महीना चेक बॉक्स में चुनें।", "ठीक है");
                    }
                    else
                    {
                        DisplayAlert("Alert!", "Please Select Date or Month Checkbox", "OK");
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Steps the visible picker forward by one month or one day once a factor is chosen and a
        /// view is active, and disables Next at the current month or at yesterday so paging stops
        /// there.
        /// </summary>
        void Next_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (picSelectFactor.SelectedIndex != -1)
                {
                    if (lytMonth.IsVisible || lytDate.IsVisible)
                    {
                        if (lytMonth.IsVisible)
                        {
                            // AddMonths keeps the day where possible and clamps it to the last day
                            // of a shorter month, so day 31 stepping into a 30-day month becomes
                            // day 30; only month and year are compared below.
                            pkrToDate.Date = pkrToDate.Date.AddMonths(1);

                            int m1 = DateTime.Now.Date.Month;
                            int m2 = pkrToDate.Date.Month;

                            int y1 = DateTime.Now.Date.Year;
                            int y2 = pkrToDate.Date.Year;

                            // Reaching the current month disables Next; an earlier month keeps
                            // Next enabled and fetches that month.
                            if (m1 == m2 && y1 == y2)
                            {
                                NextBtn.IsEnabled = false;
                            }
                            else
                            {
                                NextBtn.IsEnabled = true;

                                GetDataFromServiceMonthly(pkrToDate.Date, SelectedFactorItem);
                            }
                        }
                        else if (lytDate.IsVisible)
                        {
                            counterForDays++;
                            var addDays = pkrFromDate.Date.AddDays(1);
                            pkrFromDate.Date = addDays;
                            // The new day is compared with yesterday. Example: with today D, a
                            // picker at D-3 steps to D-2 and fetches, and the next press reaches
                            // D-1 and disables Next.
                            if (DateTime.Now.Date.AddDays(-1) == addDays)
                            {
                                NextBtn.IsEnabled = false;
                            }
                            else
                            {
                                GetDataFromService(pkrFromDate.Date, SelectedFactorItem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Steps the visible picker back by one month or one day and updates Next, under the same
        /// conditions as Next_Clicked.
        /// </summary>
        void Previous_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (picSelectFactor.SelectedIndex != -1)
                {
                    if (lytMonth.IsVisible || lytDate.IsVisible)
                    {
                        if (lytMonth.IsVisible)
                        {
                            counterForMonths--;
                            // Moves back one month, with the same day clamping as the forward
                            // step.
                            pkrToDate.Date = pkrToDate.Date.AddMonths(-1);

                            int m1 = DateTime.Now.Date.Month;
                            int m2 = pkrToDate.Date.Month;

                            int y1 = DateTime.Now.Date.Year;
                            int y2 = pkrToDate.Date.Year;

                            // A month before the current one leaves Next usable.
                            if (y2 < y1 || (y2 == y1 && m2 < m1))
                            {
                                NextBtn.IsEnabled = true;
                            }
                            else
                            {
                                NextBtn.IsEnabled = false;
                                GetDataFromServiceMonthly(pkrToDate.Date, SelectedFactorItem);
                            }
                        }
                        else if (lytDate.IsVisible)
                        {
                            counterForDays--;
                            // The step is made from pkrFromDate.Date and written back, so the
                            // picker shows the same day that is compared and fetched below.
                            var addDays = pkrFromDate.Date.AddDays(-1);
                            pkrFromDate.Date = addDays;

                            if (DateTime.Now.Date >= addDays)
                            {
                                NextBtn.IsEnabled = true;
                            }
                            else
                            {
                                GetDataFromService(addDays, SelectedFactorItem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        void ResetsCounterDaily()
        {
            counterForDays = 0;
        }

        void ResetsCounterMonths()
        {
            counterForMonths = 0;
        }

        /// <summary>
        /// When the picker loses focus the day counter is reset; the picked date stays.
        /// </summary>
        void DailyPicker_UnFocused(object sender, FocusEventArgs e)
        {
            ResetsCounterDaily();
        }

        /// <summary>
        /// Resets both counters; the picked month stays.
        /// </summary>
        void MonthlyPicker_UnFocused(object sender, FocusEventArgs e)
        {
            ResetsCounterMonths();
            ResetsCounterDaily();
        }

        /// <summary>
        /// Returns the code last set by Factor_SelectedIndexChanged, normally E, D or P, or an
        /// empty string before the first choice on this page.
        /// </summary>
        public string GetFactorPicker()
        {
            return SelectedFactorItem;
        }
    }
}

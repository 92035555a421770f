/*
 * Draws a consumption bar chart for the selected CA and meter from the local SQLite table
 * ClsConsumptionNew. ShowGraph reads both numbers from IPreferences, queries the matching rows and
 * passes them, oldest first, to GetBarchartValue. GetBarchartValue turns each row into a labelled,
 * coloured bar and hands the list to one CustomBar. OnSizeAllocated resizes that same CustomBar
 * whenever the view is laid out. The constructor must run first, because it creates the bar, opens
 * the database connection and publishes the instance through the static CurrentInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
namespace VELTEZA
{
    public partial class ConsumptionView : ContentView
    {
        /// <summary>
        /// Created once in the constructor and reused. Each resize and each redraw puts this same
        /// instance back into lytMain.
        /// </summary>
        private CustomBar bar;
        /// <summary>
        /// Refilled on each GetBarchartValue call and then handed to bar._BarValue.
        /// </summary>
        private List<ClsBarChartModel> _tempBarList = new List<ClsBarChartModel>();
        SQLite.SQLiteConnection dbconn;
        /// <summary>
        /// Points to the most recently constructed view, so a second ConsumptionView replaces the
        /// first here.
        /// </summary>
        public static ConsumptionView CurrentInstance;
        public ConsumptionView()
        {
            InitializeComponent();
            bar = new CustomBar();
            CurrentInstance = this;
            dbconn = DependencyService.Get<ISQLite>().GetConnection();
        }
        /// <summary>
        /// Sets the bar's height to 60% of one side of the app and re-adds it to lytMain. Any
        /// exception is swallowed, so a failed resize leaves the layout as it was.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            try
            {
                base.OnSizeAllocated(width, height);
                var orientation = DependencyService.Get<IDeviceOrientation>().GetOrientation();
                // In landscape, the 60% is taken from the shorter of App.height and App.width. For
                // example, height 400 and width 800 give 400 - 160 = 240.
                if (orientation == DeviceOrientations.Landscape)
                {
                    if (bar != null)
                    {
                        if (App.height > App.width)
                        {
                            bar.HeightRequest = App.width - (0.4 * App.width);
                        }
                        else if (App.height < App.width)
                        {
                            bar.HeightRequest = App.height - (0.4 * App.height);
                        }
                        lytMain.Children.Clear();
                        this.lytMain.Children.Add(bar);
                    }

                }
                else if (orientation == DeviceOrientations.Portrait)
                {
                    if (bar != null)
                    {
                        // The height is zeroed first, so when App.height equals App.width neither
                        // branch runs and the bar stays at height 0. The landscape branch has no
                        // reset and keeps its previous value in that case.
                        bar.HeightRequest = 0;
                        // In portrait, the 60% is taken from the longer side. For example, height
                        // 800 and width 400 give 800 - 320 = 480.
                        if (App.height > App.width)
                        {
                            bar.HeightRequest = App.height - (0.4 * App.height);
                        }
                        else if (App.height < App.width)
                        {
                            bar.HeightRequest = App.width - (0.4 * App.width);
                        }
                        // Clearing before the add keeps the bar as the only child of lytMain.
                        lytMain.Children.Clear();
                        this.lytMain.Children.Add(bar);
                    }

                }
            }
            catch (Exception ex)
            {
            }
        }

        #region Graph Implementation
        /// <summary>
        /// The two ? placeholders are bound in order, CA number then meter number (column Gernr).
        /// Sorting by Adattats makes the bars run from the oldest reading to the newest.
        /// </summary>
        public void ShowGraph()
        {
            string caNumber = DependencyService.Get<IPreferences>().GetCANumber();
            string meterNumber = DependencyService.Get<IPreferences>().GetMeterNumber();
            var records = dbconn.Query<ClsConsumptionNew>("select * from ClsConsumptionNew where CaNumber=? and Gernr=?", caNumber, meterNumber).Select(p => (p)).Distinct().OrderBy(d => d.Adattats);
            if (records != null)
            {
                // When no row matches, a toast is shown in Hindi if DashboardPage.Lang is "hi" and
                // in English otherwise. The chart is left untouched.
                if (records.Count() > 0)
                {
                    GetBarchartValue(records.ToList());
                }
                else
                {
                    if (DashboardPage.Lang == "hi")
                    {
                        Acr.UserDialogs.UserDialogs.Instance.Toast("डेटा उपलब्ध नहीं है।");
                    }
                    else
                    {
                        Acr.UserDialogs.UserDialogs.Instance.Toast("Data Not Avaliable");
                    }
                }
            }
        }
        /// <summary>
        /// Converts each reading, in list order, into one ClsBarChartModel, then replaces lytMain's
        /// content with the bar showing them. The list order becomes the bar order, so callers pass
        /// it already sorted.
        /// </summary>
        public void GetBarchartValue(List<ClsConsumptionNew> listObj)
        {
            _tempBarList.Clear();
            int colorCount = 0;
            foreach (ClsConsumptionNew reading in listObj)
            {
                string strcolor = string.Empty;
                string labelName = string.Empty;
                // The label is the month abbreviation, a dash and the two-digit year, with month
                // names taken from the current culture.
                labelName = reading.Adattats.ToString("MMM") + "-" + reading.Adattats.ToString("yy");
                // The colours cycle blue, yellow, green by position; colorCount wraps after 12, so
                // every reading gets one.
                if (colorCount == 0)
                {
                    strcolor = "#25B7DC";
                }
                if (colorCount == 1)
                {
                    strcolor = "#E9C41A";
                }
                if (colorCount == 2)
                {
                    strcolor = "#76B827";
                }
                if (colorCount == 3)
                {
                    strcolor = "#25B7DC";
                }
                if (colorCount == 4)
                {
                    strcolor = "#E9C41A";
                }
                if (colorCount == 5)
                {
                    strcolor = "#76B827";
                }
                if (colorCount == 6)
                {
                    strcolor = "#25B7DC";
                }
                if (colorCount == 7)
                {
                    strcolor = "#E9C41A";
                }
                if (colorCount == 8)
                {
                    strcolor = "#76B827";
                }
                if (colorCount == 9)
                {
                    strcolor = "#25B7DC";
                }
                if (colorCount == 10)
                {
                    strcolor = "#E9C41A";
                }
                if (colorCount == 11)
                {
                    strcolor = "#76B827";
                }
                if (colorCount == 12)
                {
                    strcolor = "#25B7DC";
                }
                _tempBarList.Add(new ClsBarChartModel()
                {
                    Color = strcolor,
                    Legend = labelName,
                    Value = (float)Convert.ToDouble(reading.Dummy5)
                });
                colorCount = (colorCount + 1) % 12;
            }

            // The bar receives the new list and is re-added as the layout's only child, stretched
            // to fill it.
            lytMain.Children.Clear();
            bar._BarValue = _tempBarList;
            bar.HorizontalOptions = LayoutOptions.FillAndExpand;
            bar.VerticalOptions = LayoutOptions.FillAndExpand;
            this.lytMain.Children.Add(bar);
        }
        #endregion
    }
}

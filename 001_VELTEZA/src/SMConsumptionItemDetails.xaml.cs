/*
 * Shows one consumption reading on its own page. The constructor fills the meter, date, time and
 * title labels from the first record, stores both records, and then shows one of three layouts
 * chosen by the code that SmartPrepaidConsumptionPage's factor picker returns. The second record
 * may be null, so the layout methods read it null-conditionally. On iOS the shared toolbar back
 * image is rewired to pop this page from the master-detail navigation stack.
 */
using Xamarin.Forms;
using System;
using System.Net.Http;
using System.Globalization;

namespace VELTEZA
{
    public partial class SMConsumptionItemDetails : ContentPage
    {
        /// <summary>
        /// KWH_Object fills the first value column; KVA_Object fills the second and is null when
        /// the list view found no single matching KVA row.
        /// </summary>
        private ClsSmartMeterConsumption KWH_Object;
        private ClsSmartMeterConsumption KVA_Object;
        public SMConsumptionItemDetails(ClsSmartMeterConsumption KWHObject, ClsSmartMeterConsumption KVAObject)
        {
            InitializeComponent();
            SetUserInterface();
            NavigationPage.SetHasNavigationBar(this, false);
            lblMeter.Text = KWHObject.MeterNumber;
            if (KWHObject.Monthly)
            {
                lblDate.Text = KWHObject.Date;
            }
            else
            {
                // A non-monthly Date must be an eight-digit yyyyMMdd number shown as dd-MM-yyyy;
                // Convert.ToInt32 or ParseExact throws otherwise, failing construction, and the
                // list view's catch then opens no page.
                int d = Convert.ToInt32(KWHObject.Date);
                DateTime startDatetime = DateTime.ParseExact(d.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture);
                lblDate.Text = startDatetime.Date.ToString("dd-MM-yyyy");

            }
            if (DashboardPage.Lang == "hi")
            {
                if (KWHObject.Monthly)
                {
                    lblTitle.Text = "उपभोग का विवरण(दैनिक)";
                }
                else
                {
                    lblTitle.Text = "उपभोग का विवरण(आधा घंटा)";
                }
            }
            else
            {
                if (KWHObject.Monthly)
                {
                    lblTitle.Text = "Consumption Details(Daily)";
                }
                else
                {
                    lblTitle.Text = "Consumption Details(Half Hourly)";
                }
            }
            // A null or empty Time hides the whole time row rather than showing a blank.
            if (!string.IsNullOrEmpty(KWHObject.Time))
            {
                stkTimeInside.IsVisible = true;
                lblTime.Text = KWHObject.Time;
            }
            else
            {
                stkTimeInside.IsVisible = false;
            }
            // The fields must be set before the switch, because each layout method reads them.
            KWH_Object = KWHObject;
            KVA_Object = KVAObject;
            // A code other than D, E or P runs no layout method, so none of the three rows is made
            // visible here.
            switch(SmartPrepaidConsumptionPage._current.GetFactorPicker())
            {
                case "D":
                    SetInferfaceforPowerDemand();
                    break;
                case "E":
                    SetInferfaceforPowerEnergy();
                    break;
                case "P":
                    SetInferfaceforPowerFactor();
                    break;
            }
            
        }

        private void SetInferfaceforPowerFactor()
        {
            if (DashboardPage.Lang == "hi")
            {
                lytHeader.TitleName = "शक्ति फ़ैक्टर";
            }
            else
            {
                lytHeader.TitleName = "Power Factor (PF)";
            }
            DemandLayoutRow2.IsVisible = true;
            // The power factor layout binds only the first record; the second record is not used.
            lblpf1.BindingContext = KWH_Object;
        }

        private void SetInferfaceforPowerEnergy()
        {
            
            DemandLayoutRow1.IsVisible = true;
            if (DashboardPage.Lang == "hi")
            {
                lytHeader.TitleName = "ऊर्जा";
            }
            else
            {
                lytHeader.TitleName = "Energy";
            }
            // Null-conditional reads leave a label empty instead of throwing when the matching
            // second record is missing.
            lblCmpsn1.Text = KWH_Object?.Consumption;
            lblCmpsn2.Text = KVA_Object?.Consumption;
        }

        private void SetInferfaceforPowerDemand()
        {
            DemandLayoutRow3.IsVisible = true;
            if (DashboardPage.Lang == "hi")
            {
                lytHeader.TitleName = "खपत";
            }
            else
            {
                lytHeader.TitleName = "Demand";
            }
            lblDemandCmpsn1.Text = KWH_Object?.Consumption;
            lblDemandCmpsn2.Text = KVA_Object?.Consumption;
        }

        private void PopPage()
        {
            try
            {
                // Pops from the navigation page held as the master-detail Detail; any other Detail
                // type does nothing, and exceptions are swallowed.
                var CurrentPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (CurrentPage != null)
                {
                    CurrentPage.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }

        private void SetUserInterface()
        {
            if(Device.OS == TargetPlatform.iOS)
            {

                ToolbarView.Current._backImage.IsVisible = true;
                var pagegestureRecognizer = new TapGestureRecognizer();
                pagegestureRecognizer.Tapped += (s, e) => {
                    PopPage();
                    Strings.BackPage = "";
                };
                // Clearing first keeps handlers added by earlier pages from also firing on the
                // shared back image.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(pagegestureRecognizer);
            }

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblMeter.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblDate.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblTime.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblM.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
        }
    }
}

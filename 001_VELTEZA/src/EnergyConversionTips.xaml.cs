/*
 * Lists four energy-saving tip categories and opens the matching tip page when one is tapped. The
 * constructor fills the list with Hindi or English titles according to DashboardPage.Lang. The tap
 * handler picks the destination by comparing the tapped title with those same strings, so the two
 * sets of literals must stay identical. Navigation goes through the master-detail Detail stack,
 * either pushing onto it or replacing it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;

namespace VELTEZA
{
    public partial class EnergyConversionTips : ContentPage
    {
        /// <summary>
        /// Backs the list's ItemsSource; it is filled once in the constructor and not changed
        /// afterwards.
        /// </summary>
        List<ClsEnergyConversTips> _listItem = new List<ClsEnergyConversTips>();

        public EnergyConversionTips()
        {
            InitializeComponent();
            SetUserInterface();
            // Strings.BackPage is cleared here and again after a Windows back tap.
            Strings.BackPage = "";
            NavigationPage.SetHasNavigationBar(this, false);

            if (DashboardPage.Lang == "hi")
            {
                _listItem.Add(new ClsEnergyConversTips { ImageIcon = "cmpts_laptop_icon.png", Title = "कंप्यूटर और लैपटॉप" });
                _listItem.Add(new ClsEnergyConversTips { ImageIcon = "lightsbulb_icon.png", Title = "लाइट्स और बल्ब" });
                _listItem.Add(new ClsEnergyConversTips { ImageIcon = "home_icon.png", Title = "घरेलू उपकरण" });
                _listItem.Add(new ClsEnergyConversTips { ImageIcon = "surrndng_icon.png", Title = "परिवेश" });
                lstItem.ItemsSource = _listItem;
            }
            else
            {
                _listItem.Add(new ClsEnergyConversTips { ImageIcon = "cmpts_laptop_icon.png", Title = "COMPUTERS & LAPTOP" });
                _listItem.Add(new ClsEnergyConversTips { ImageIcon = "lightsbulb_icon.png", Title = "LIGHTS & BULB" });
                _listItem.Add(new ClsEnergyConversTips { ImageIcon = "home_icon.png", Title = "HOME APPLIANCE" });
                _listItem.Add(new ClsEnergyConversTips { ImageIcon = "surrndng_icon.png", Title = "SURROUNDINGS" });
                lstItem.ItemsSource = _listItem;
            }
            lstItem.ItemTapped += LstItem_ItemTapped;
        }

        private void SetUserInterface()
        {
            // On Windows only, the list gets a silver background and the shared toolbar back image
            // gets one tap handler that pops this page and clears Strings.BackPage; clearing the
            // recognizers first drops handlers left by earlier pages.
            if (Device.OS == TargetPlatform.Windows)
            {
                lstItem.BackgroundColor = Color.Silver;
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (object sender, EventArgs e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }

        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
        }

        private void LstItem_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped row is read from SelectedItem and matched by its Title text.
            ClsEnergyConversTips clsObject = (ClsEnergyConversTips)lstItem.SelectedItem;
            // In Hindi mode the Hindi titles are compared and the method returns early, so the
            // English checks never run; a title that matches none opens nothing but still clears
            // the selection.
            if (DashboardPage.Lang == "hi")
            {
                if (clsObject.Title.Equals("कंप्यूटर और लैपटॉप"))
                {
                    NavigateDetailPage(new ComputerLaptopHinTips());
                }
                else if (clsObject.Title.Equals("लाइट्स और बल्ब"))
                {
                    NavigateDetailPage(new LightAndBulbHinPgae());
                }
                else if (clsObject.Title.Equals("घरेलू उपकरण"))
                {
                    NavigateDetailPage(new HomeApplianceHinPage());
                }
                else if (clsObject.Title.Equals("परिवेश"))
                {
                    NavigateDetailPage(new SurroundingPageHin());
                }
                lstItem.SelectedItem = null;
                return;
            }

            // English titles are tested by separate ifs; since the four titles differ, at most one
            // page is opened.
            if (clsObject.Title.Equals("COMPUTERS & LAPTOP"))
            {
                NavigateDetailPage(new ComputerLaptopTips());
            }

            if (clsObject.Title.Equals("LIGHTS & BULB"))
            {
                NavigateDetailPage(new LightAndBulbPgae());
            }

            if (clsObject.Title.Equals("HOME APPLIANCE"))
            {
                NavigateDetailPage(new HomeAppliancePage());
            }

            if (clsObject.Title.Equals("SURROUNDINGS"))
            {
                NavigateDetailPage(new SurroundingPage());
            }

            // Clearing the selection lets the same category be tapped again.
            lstItem.SelectedItem = null;

        }

        /// <summary>
        /// Pushes onto the Detail NavigationPage, or makes the page the root of a new one when
        /// Detail is something else.
        /// </summary>
        void NavigateDetailPage(Page page)
        {

            NavigationPage p1 = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
            if (p1 != null)
            {
                p1.PushAsync(page);
            }
            else
            {
                MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
            }
        }

        void PopPage()
        {
            // Pops the top page of the Detail stack; a Detail that is not a NavigationPage is left
            // alone, and any exception is ignored.
            try
            {
                NavigationPage p1 = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (p1 != null)
                {
                    p1.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}

/*
 * Shows a list of four new-connection categories, titled in Hindi or English depending on
 * DashboardPage.Lang, and opens each category's web page when tapped. The constructor fills
 * _listItem, binds it to lstItem and then subscribes the tap handler. The handler identifies the
 * category by comparing the tapped title with the same literal strings used in the constructor, so
 * both places must change together. On iOS the shared toolbar back image is rewired to pop the
 * detail navigation stack.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class NewConnectionPage : ContentPage
    {
        /// <summary>
        /// Backing list for lstItem, filled once in the constructor with four entries in a fixed
        /// order.
        /// </summary>
        List<ClsNewConnectionItem> _listItem = new List<ClsNewConnectionItem>();


        public NewConnectionPage()
        {
            InitializeComponent();
            Strings.BackPage = "";

            SetUserInterface();

            NavigationPage.SetHasNavigationBar(this, false);

            // Only "hi" selects Hindi titles; any other value, including null, gives English.
            if (DashboardPage.Lang == "hi")
            {
                _listItem.Add(new ClsNewConnectionItem { ImageIcon = "domestic_conn.png", Title = "घरेलू कनेक्शन" });
                _listItem.Add(new ClsNewConnectionItem { ImageIcon = "commerical_conn.png", Title = "गैर घरेलू कनेक्शन" });
                _listItem.Add(new ClsNewConnectionItem { ImageIcon = "industrial_conn.png", Title = "औद्योगिक कनेक्शन" });
                _listItem.Add(new ClsNewConnectionItem { ImageIcon = "others.png", Title = "अन्य" });

                lstItem.ItemsSource = _listItem;
            }
            else
            {

                _listItem.Add(new ClsNewConnectionItem { ImageIcon = "domestic_conn.png", Title = "DOMESTIC CONNECTION" });
                _listItem.Add(new ClsNewConnectionItem { ImageIcon = "commerical_conn.png", Title = "NON DOMESTIC CONNECTION" });
                _listItem.Add(new ClsNewConnectionItem { ImageIcon = "industrial_conn.png", Title = "INDUSTRIAL CONNECTION" });
                _listItem.Add(new ClsNewConnectionItem { ImageIcon = "others.png", Title = "OTHERS" });

                lstItem.ItemsSource = _listItem;
            }

            // Subscribed only in the constructor, after ItemsSource is set, so each page instance
            // has one handler.
            lstItem.ItemTapped += LstItem_ItemTapped;


        }

        /// <summary>
        /// Pops the Detail's NavigationPage; PopAsync is not awaited, so only exceptions thrown
        /// before it yields reach the empty catch.
        /// </summary>
        void PopPage()
        {
            try
            {
                NavigationPage p = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (p != null)
                    p.PopAsync();
            }
            catch (Exception ex)
            {

            }
        }

        void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (s, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";


                };

                // Clearing first leaves exactly one tap handler on the shared back image.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
        }

        void LstItem_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The item is read from SelectedItem rather than from the event arguments.
            var item = lstItem.SelectedItem as ClsNewConnectionItem;
            if (DashboardPage.Lang == "hi")
            {
                // Titles are compared exactly and case-sensitively; a title that matches none of
                // these opens nothing but still clears the selection.
                if (item.Title.Equals("गैर घरेलू कनेक्शन"))
                {
                    // Device.OpenUri hands the URL to the platform, so the page opens outside the
                    // app rather than in a web view here.
                    Device.OpenUri(new Uri(URLS.NonDomesticWebViewHindi));
                }
                else if (item.Title.Equals("औद्योगिक कनेक्शन"))
                {
                    Device.OpenUri(new Uri(URLS.IndustrialConnWebViewHindi));
                }
                else if (item.Title.Equals("घरेलू कनेक्शन"))
                {
                    Device.OpenUri(new Uri(URLS.DomesticConnWebViewHindi));
                }
                else if (item.Title.Equals("अन्य"))
                {
                    Device.OpenUri(new Uri(URLS.OtherConnectionWebViewHindi));
                }

                // Clearing the selection removes the row highlight after each tap.
                lstItem.SelectedItem = null;
            }
            else
            {
                if (item.Title.Equals("NON DOMESTIC CONNECTION"))
                {
                    Device.OpenUri(new Uri(URLS.NonDomesticWebView));
                }
                else if (item.Title.Equals("INDUSTRIAL CONNECTION"))
                {
                    Device.OpenUri(new Uri(URLS.IndustrialConnWebView));
                }
                else if (item.Title.Equals("DOMESTIC CONNECTION"))
                {
                    Device.OpenUri(new Uri(URLS.DomesticConnWebView));
                }
                else if (item.Title.Equals("OTHERS"))
                {
                    Device.OpenUri(new Uri(URLS.OtherConnectionWebView));
                }

                lstItem.SelectedItem = null;
            }
        }
    }
}

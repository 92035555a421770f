/*
 * Shows banners of source type 'POPUP' in a carousel that moves every 12 seconds, and records
 * through IPreferences and App.closedPopup whether any exist. When the stored banner date is not
 * today's short-date string, the constructor starts an async fetch that rewrites the cached
 * BannerPView table and stores the date. Otherwise, and also after a fetch that succeeds or
 * throws, the carousel is bound to the table's 'POPUP' rows.
 */
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CarouselView.FormsPlugin.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELTEZA
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GalleryPopupView : ContentView
    {
        SQLiteConnection dbcon;
        /// <summary>
        /// Each parsed fetch replaces this list. The carousel is bound to queried rows, not to this
        /// list.
        /// </summary>
        List<BannerPView> _listOfbanner = new List<BannerPView>();

        public GalleryPopupView()
        {
            InitializeComponent();
            SetUserInterface();
            myPCarousel.ItemTemplate = new DataTemplate(typeof(GalleryPopupViewItem));
            dbcon = DependencyService.Get<ISQLite>().GetConnection();

            if (!DependencyService.Get<IPreferences>().GetPBannerDate().Equals(DateTime.Now.ToString("d")))
                GetBannerFromService();
            else
                GetDBImage();

            // Rotates every 12 seconds and wraps to 0. A null source (fetch not done yet) waits for
            // the next tick.
            Device.StartTimer(TimeSpan.FromSeconds(12), () =>
            {
                if (myPCarousel.ItemsSource == null)
                    return true;
                if (myPCarousel.ItemsSource.GetCount() > 0)
                {
                    // With 4 items the position runs 0, 1, 2, 3, 0.
                    if (myPCarousel.Position < myPCarousel.ItemsSource.GetCount() - 1)
                        myPCarousel.Position++;
                    else if (myPCarousel.Position == myPCarousel.ItemsSource.GetCount() - 1)
                        myPCarousel.Position = 0;
                }
                return true;
            });
        }

        /// <summary>
        /// Only tablets are resized. Landscape uses the shorter of App.width and App.height, and
        /// portrait the longer. For 1024 by 768, landscape gives 768 / 3 - 20 = 236 and portrait
        /// gives 1024 / 3 - 81.92 ≈ 259.4.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            var orientation = DependencyService.Get<IDeviceOrientation>().GetOrientation();

            if (orientation == DeviceOrientations.Landscape)
            {
                double value = 0;
                if (App.width > App.height) { value = App.height; }
                else if (App.height > App.width) { value = App.width; }

                if (Device.Idiom == TargetIdiom.Tablet && myPCarousel != null)
                {
                    //Landscape
                    myPCarousel.HeightRequest = (value) / 3 - 20;
                }

            }
            else if (orientation == DeviceOrientations.Portrait)
            {
                double value = 0;
                if (App.height > App.width) { value = App.height; }
                else if (App.width > App.height) { value = App.width; }

                if (Device.Idiom == TargetIdiom.Tablet && myPCarousel != null)
                {
                    //Portrait
                    myPCarousel.HeightRequest = value / 3 - (value * 0.08);
                }
            }
        }


        /// <summary>
        /// Rows of other source types are stored but never shown. With no rows, the display
        /// preference is turned off and the popup is marked 'Closed'. Otherwise an empty
        /// closedPopup becomes 'Not Closed'.
        /// </summary>
        public void GetDBImage()
        {
            List<BannerPView> dblist = dbcon.Query<BannerPView>("select * from BannerPView Where SourceType = 'POPUP'");
            if (dblist.Count == 0)
            {
                myPCarousel.ItemsSource = null;
                DependencyService.Get<IPreferences>().SetPBannerDisplay(false);
                App.closedPopup = "Closed";
                return;
            }
            DependencyService.Get<IPreferences>().SetPBannerDisplay(true);
            if (App.closedPopup == "")
                App.closedPopup = "Not Closed";
            // The source is cleared first so the carousel rebinds from nothing.
            myPCarousel.ItemsSource = null;
            myPCarousel.ItemsSource = dblist;
        }

        /// <summary>
        /// Heights are based on half the screen: 700 gives 350 - 49 = 301, and 1200 gives 600 - 72
        /// = 528. Other heights keep the XAML height.
        /// </summary>
        void SetUserInterface()
        {
            double myHeight = App.height;

            if (myHeight > 600 && myHeight < 750)
                myPCarousel.HeightRequest = myHeight / 2 - (myHeight * 0.07);
            else
            {
                if (myHeight > 1000)
                    myPCarousel.HeightRequest = myHeight / 2 - (myHeight * 0.06);
            }

        }

        /// <summary>
        /// The whole response, of every source type, replaces the table in one transaction before
        /// the 'POPUP' rows are shown. closedPopup is reset to empty first, so GetDBImage can set
        /// it to 'Not Closed'. A null or empty response changes nothing and leaves the carousel
        /// unbound until another view is created.
        /// </summary>
        private async void GetBannerFromService()
        {
            try
            {
                _listOfbanner.Clear();

                ArrayOfString bannersList = await WebServices.GetPopupBannerList();

                List<BannerPView> banners = new List<BannerPView>();

                if (bannersList != null && bannersList.@string != null && bannersList.@string.Count != 0)
                {
                    foreach (var item in bannersList.@string)
                    {
                        if (item.Contains("#"))
                        {
                            // An entry needs at least two '#' characters. Otherwise the index
                            // throws and the catch shows the cache, with it and the date
                            // untouched.
                            string[] arrayBanner = item.Split('#');

                            banners.Add(new BannerPView { ImageSource = arrayBanner[0], ImageClick = arrayBanner[1], SourceType = arrayBanner[2] });
                        }
                    }

                    dbcon.DeleteAll<BannerPView>();
                    _listOfbanner = banners;
                    dbcon.InsertAll(_listOfbanner, true);

                    App.closedPopup = "";
                    DependencyService.Get<IPreferences>().SetPBannerDate(DateTime.Now.ToString("d"));
                    GetDBImage();
                }
            }
            catch (Exception ex)
            {
                GetDBImage();
            }
        }
    }
}

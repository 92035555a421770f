/*
 * Shows popup banners in a carousel that advances every 12 seconds, and reports through
 * IPreferences and App fields whether there is a popup to show. Banners come from WebServices when
 * the stored banner date is not today's short-date string, and otherwise from the cached
 * BannerPView table. A successful fetch rewrites that table, stores today's date and then loads
 * from the table the same way. The fetch runs as async void, so the constructor returns while the
 * carousel is still unbound.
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
    public partial class BannerPopUpView : ContentView
    {
        SQLiteConnection dbcon;
        /// <summary>
        /// Each parsed fetch replaces this list. The carousel is bound to the rows read back from
        /// the database, not to this list.
        /// </summary>
        List<BannerPView> _listOfbanner = new List<BannerPView>();

        public BannerPopUpView()
        {
            InitializeComponent();
            SetUserInterface();
            myPCarousel.ItemTemplate = new DataTemplate(typeof(GalleryPopupViewItem));
            dbcon = DependencyService.Get<ISQLite>().GetConnection();
            if (!DependencyService.Get<IPreferences>().GetPBannerDate().Equals(DateTime.Now.ToString("d")))
                GetBannerFromService();
            else
                GetDBImage();

            // Every 12 seconds the carousel moves one item forward and wraps from the last item
            // back to 0. While ItemsSource is still null (a slow fetch) the tick waits for the next.
            Device.StartTimer(TimeSpan.FromSeconds(12), () =>
            {
                if (myPCarousel.ItemsSource == null)
                    return true;
                if (myPCarousel.ItemsSource.GetCount() > 0)
                {
                    // With 3 items the position runs 0, 1, 2, 0. A position beyond the last index
                    // matches neither branch and stays where it is.
                    if (myPCarousel.Position < myPCarousel.ItemsSource.GetCount() - 1)
                        myPCarousel.Position++;
                    else if (myPCarousel.Position == myPCarousel.ItemsSource.GetCount() - 1)
                        myPCarousel.Position = 0;
                }
                return true;
            });
        }

        /// <summary>
        /// Only tablets are resized. Landscape takes the shorter of App.width and App.height and
        /// portrait the longer. For 1280 by 800, landscape gives 800 / 3 - 20 ≈ 246.7 and portrait
        /// gives 1280 / 3 - 102.4 ≈ 324.3. Equal sides leave value at 0.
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
        /// With no rows, the display preference is turned off and the popup is marked 'Closed'.
        /// With any rows it is turned on, and closedPopup changes only when it is empty.
        /// </summary>
        void GetDBImage()
        {
            List<BannerPView> dblist = dbcon.Query<BannerPView>("select * from BannerPView");
            if (dblist.Count == 0)
            {
                DependencyService.Get<IPreferences>().SetPBannerDisplay(false);
                App.closedPopup = "Closed";
                myPCarousel.ItemsSource = null;
                return;
            }
            DependencyService.Get<IPreferences>().SetPBannerDisplay(true);
            if (App.closedPopup == "")
                App.closedPopup = "Not Closed";
            // Each row overwrites App.IsClosable, so the last row decides. Types 'POPUP' then 'NO'
            // give false, and the reverse order gives true.
            foreach (BannerPView item in dblist)
            {
                if (item.SourceType == "NO")
                    App.IsClosable = false;
                else
                    App.IsClosable = true;
            }
            // The source is cleared before the new list is assigned, so the carousel rebinds from
            // nothing.
            myPCarousel.ItemsSource = null;
            myPCarousel.ItemsSource = dblist;
        }

        /// <summary>
        /// A height of 700 gives 700 / 3 - 63 ≈ 170.3. Heights up to 600, or from 750 to 1000, keep
        /// the XAML height.
        /// </summary>
        void SetUserInterface()
        {
            double myHeight = App.height;

            if (myHeight > 600 && myHeight < 750)
                myPCarousel.HeightRequest = myHeight / 3 - (myHeight * 0.09);
            else
            {
                if (myHeight > 1000)
                    myPCarousel.HeightRequest = myHeight / 3 - (myHeight * 0.08);
            }

        }

        /// <summary>
        /// Entries without '#' are skipped, and the rest split into image source, click target and
        /// source type. Only a non-empty response rewrites the table, in one transaction. It also
        /// resets closedPopup to empty so that GetDBImage sets it to 'Not Closed'. Exceptions, such
        /// as an entry with fewer than three fields, are swallowed and the date stays unchanged, so
        /// the next view tries the fetch again.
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

            }
        }
    }
}

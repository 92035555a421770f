/*
 * Shows a rotating banner carousel whose items come from a web service and are cached in a local
 * SQLite table. The constructor compares the stored banner date with today's short date string. On
 * a mismatch, GetBannerFromServiceNew fetches, rewrites the BannerView table, stores the date and
 * reloads through GetDBImage; otherwise GetDBImage reads the cache directly. When the cache or the
 * fetch yields nothing, the four bundled images from GetBannerList are shown instead. Each item is
 * drawn by GalaryViewItem, while SetUserInterface and OnSizeAllocated size the carousel from the
 * screen dimensions.
 */
using System;
using System.Collections.Generic;
using CarouselView.FormsPlugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    /// <summary>
    /// Serves both as the row type of the SQLite cache and as the binding context of each
    /// GalaryViewItem; ImageClick is an optional link that the item opens.
    /// </summary>
    public class BannerView
    {
        public string ImageSource { get; set; }

        public string ImageClick { get; set; }

        /// <summary>
        /// The parameterless constructor lets the SQLite query create rows.
        /// </summary>
        public BannerView() { }
    }

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GallaryViewNew : ContentView
    {
        SQLite.SQLiteConnection dbcon;
        /// <summary>
        /// Collects fetched banners before they are written to the database;
        /// GetBannerFromServiceNew replaces it with a new list.
        /// </summary>
        List<BannerView> _listOfbanner = new List<BannerView>();

        public GallaryViewNew()
        {
            InitializeComponent();
            SetUserInterface();
            dbcon = DependencyService.Get<ISQLite>().GetConnection();

            myCarousel.ItemTemplate = (new DataTemplate(typeof(GalaryViewItem)));

            // Both sides use the current culture's short date format, so a change of culture also
            // forces a refetch.
            if (!DependencyService.Get<IPreferences>().GetBannerDate().Equals(DateTime.Now.ToString("d")))
            {
                // The async fetch is not awaited, so the constructor returns with the carousel
                // empty until the fetch finishes.
                GetBannerFromServiceNew();
            }
            else
            {
                GetDBImage();
            }
            // Advances the carousel every 12 seconds and wraps from the last item to 0. While
            // ItemsSource is still null (a slow fetch) the tick waits for the next one.
            Device.StartTimer(TimeSpan.FromSeconds(12), () =>
            {
                if (myCarousel.ItemsSource == null)
                { return true; }
                if (myCarousel.ItemsSource.GetCount() > 0)
                {
                    if (myCarousel.Position < (myCarousel.ItemsSource.GetCount() - 1))
                    {
                        myCarousel.Position += 1;
                    }
                    else if (myCarousel.Position == (myCarousel.ItemsSource.GetCount() - 1))
                    {
                        myCarousel.Position = 0;
                    }
                }
                return true;
            });
        }

        void SetUserInterface()
        {
            // Heights are one third of the screen height minus a margin, e.g. 700 gives 233.3 - 63
            // = 170.3.
            var height = App.height;//Stretch Image in Tablet
            // Only heights strictly between 600 and 750, or above 1000, change the request; any
            // other height keeps the XAML value.
            if (height > 600 && height < 750)
            {
                myCarousel.HeightRequest = (height / 3) - (height * 0.09);
            }
            else if (height > 1000)//iPad
            {
                myCarousel.HeightRequest = (height / 3) - (height * 0.08);
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            DeviceOrientations orientations = DependencyService.Get<IDeviceOrientation>().GetOrientation();

            // Only tablets are resized. For example, 1024 by 768 in landscape takes the shorter
            // side, 768, and gives 768 / 3 - 20 = 236. Equal width and height leave widthScreen at
            // 0.
            if (orientations == DeviceOrientations.Landscape)
            {
                double widthScreen = 0;
                if (App.width > App.height)
                {
                    widthScreen = App.height;
                }
                else if (App.height > App.width)
                {
                    widthScreen = App.width;
                }

                if (Device.Idiom == TargetIdiom.Tablet && myCarousel != null)
                {
                    myCarousel.HeightRequest = (widthScreen / 3) - 20;
                }
            }
            else if (orientations == DeviceOrientations.Portrait)
            {
                // Portrait takes the longer side; for example, 1024 by 768 gives 1024 / 3 - 81.92
                // = about 259.4.
                double widthScreen = 0;
                if (App.height > App.width)
                {
                    widthScreen = App.height;
                }
                else if (App.width > App.height)
                {
                    widthScreen = App.width;
                }

                if (Device.Idiom == TargetIdiom.Tablet && myCarousel != null)
                {
                    myCarousel.HeightRequest = (widthScreen / 3) - (widthScreen * 0.08);
                }
            }
        }

        void GetDBImage()
        {
            // Reads every cached row; an empty table falls back to the bundled images.
            var list = dbcon.Query<BannerView>("select * from BannerView");
            if (list.Count == 0)
            {
                GetStaticImages();
                return;
            }
            myCarousel.ItemsSource = null;
            myCarousel.ItemsSource = list;
        }

        void GetStaticImages()
        {
            myCarousel.ItemsSource = null;
            myCarousel.ItemsSource = GetBannerList();
        }

        /// <summary>
        /// Fetches banners through App.SapClient from the ZMCF_IMAGE_URLSet collection, reading
        /// d.results. A non-empty result is cached and dated in the same way as in
        /// GetBannerFromServiceNew.
        /// </summary>
        async void GetBannerFromService()
        {
            _listOfbanner.Clear();

            var items = await App.SapClient.WhereAsync<ClsBannner>(URLS.ServiceNoti, "ZMCF_IMAGE_URLSet", true, "d.results");
            if (items.Item1 != null)
            {
                if (items.Item1.Count > 0)
                {
                    foreach (var item in items.Item1)
                    {
                        BannerView bv = new BannerView 
                        { ImageClick = item.ImageClickUrl, 
                          ImageSource = item.ImageUrl 
                        };
                        _listOfbanner.Add(bv);
                    }

                    dbcon.DeleteAll<BannerView>();
                    dbcon.InsertAll(_listOfbanner, true);
                    DependencyService.Get<IPreferences>().SetBannerDate(DateTime.Now.ToString("d"));
                    GetDBImage();
                }
                else
                {
                    GetStaticImages();
                }
            }
            else
            {
                GetBannerList();
            }
        }

        /// <summary>
        /// Names of images bundled with the app; they have no ImageClick, so their items hide the
        /// know-more layout.
        /// </summary>
        List<BannerView> GetBannerList()
        {
            return new List<BannerView>()
            {
                new BannerView { ImageSource = "add_bnnr_dhbrd.png"},
                new BannerView { ImageSource = "banner_fifth.png" },
                new BannerView { ImageSource = "banner_fourth.png"},
                new BannerView { ImageSource = "banner_three.png"}
            };
        }

        async void GetBannerFromServiceNew()
        {
            _listOfbanner.Clear();
            var result = await WebServices.GetBannerList();
            var listBannerView = new List<BannerView>();

            // Each service string is expected in the form image#link.
            if (result != null && result.@string != null && result.@string.Count != 0)
            {
                foreach (string str in result.@string)
                {
                    // Strings without '#' are skipped. Split keeps only the first two parts, so
                    // "a.png#b#c" gives image a.png and link b. If no string contains '#', the
                    // table is emptied, and GetDBImage then falls back to the bundled images.
                    if (str.Contains("#"))
                    {
                        var res = str.Split('#');
                        string imgUrl = res[0];
                        string imgClickUrl = res[1];
                        listBannerView.Add(new BannerView { ImageSource = imgUrl, ImageClick = imgClickUrl });
                    }
                }

                // The table is emptied before the insert so old banners do not remain. The date is
                // stored only on this path, so a failed or empty fetch is retried the next time
                // the view is built.
                dbcon.DeleteAll<BannerView>();
                _listOfbanner = listBannerView;
                dbcon.InsertAll(_listOfbanner, true);
                DependencyService.Get<IPreferences>().SetBannerDate(DateTime.Now.ToString("d"));
                GetDBImage();
            }
            else
            {
                GetStaticImages();
            }
        }
    }
}

/*
 * Shows the smart prepaid outage details for one account and meter. The constructor sets up the
 * header, sets a default no-outage message, then starts an async fetch without awaiting it, so the
 * page appears before any data arrives. The fetch either fills the outage table from the service
 * reply or shows the no-info image and a red toast. On iOS a back image in the shared toolbar pops
 * this page off the detail navigation stack.
 */
using System;
using Xamarin.Forms;
using Acr.UserDialogs;

namespace VELTEZA
{
    public partial class SmartPrepaidOutagePage : ContentPage
    {
        public SmartPrepaidOutagePage(string ca,string MeterNumber)
        {
            InitializeComponent();
            SetUIInterface();
            lblOutageInfo.Text = "There is no outage available";
            // The default message is set first so it is what the user sees if no usable outage
            // record comes back.
            GetOutageFromService(ca, MeterNumber);
        }

        async void GetOutageFromService(string ca, string meterNumber)
        {
            try
            {
                if (DashboardPage.Lang == "hi")
                {
                    UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                }
                else
                {
                    UserDialogs.Instance.ShowLoading("Please Wait..");
                }

                // Builds the query string by plain concatenation, so ca "123" and meter "M1" give
                // "ca=123&meter=M1".
                string parameter = "ca=" + ca + "&meter=" + meterNumber;

                ArrayOfString response = await WebServices.FetchSmartMeter(parameter, URLS.BaseURL_Test_SmartMeter, URLS.FetchOutageInfo);
                 
               
                // The loader is hidden before the response is checked so both branches start with
                // it closed.
                UserDialogs.Instance.HideLoading();
                if (response != null)
                { 

                    // Each item that contains '#' overwrites the same three labels, so the last
                    // matching item is the one shown. If no item matches, the visibility and
                    // labels set so far are left as they were.
                    foreach (var item in response.@string)
                    {
                        if(item.Contains("#"))
                        {
                            // Fields are read by position: for "a#b#c#d#e" the labels get "c", "d"
                            // and "e". An item with fewer than five parts throws here, and the
                            // catch below then shows the no-data toast.
                            string[] outage = item.Split('#');
                            if (outage != null)
                            {
                                tblGrid.IsVisible = true;
                                imageNoInfo.IsVisible = false;
                                lblOutageInfo.IsVisible = false;

                                lblCurrentDate.Text = outage[2];
                                lblToDate.Text = outage[3];
                                lblStatus.Text = outage[4];
                           
                            }
                        }
                    }
                }
                else
                {
                    // A null reply is treated as no data: the table is hidden and the no-info
                    // image and message are shown.
                    tblGrid.IsVisible = false;
                    imageNoInfo.IsVisible = true;
                    lblOutageInfo.IsVisible = true;

                    if (DashboardPage.Lang == "hi")
                    {
                        var toast = new ToastConfig("कोई डेटा नहीं मिला")
                        {
                            BackgroundColor = System.Drawing.Color.Red,
                            MessageTextColor = System.Drawing.Color.White,
                        };
                        UserDialogs.Instance.Toast(toast);
                    }
                    else
                    {
                        var toast = new ToastConfig("No Data Found")
                        {
                            BackgroundColor = System.Drawing.Color.Red,
                            MessageTextColor = System.Drawing.Color.White,
                        };
                        UserDialogs.Instance.Toast(toast);
                    }
                }

            }
            catch (Exception)
            {
                // The loader may still be open if the call threw before it was hidden, so it is
                // closed here before the toast.
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    var toast = new ToastConfig("कोई डेटा नहीं मिला")
                    {
                        BackgroundColor = System.Drawing.Color.Red,
                        MessageTextColor = System.Drawing.Color.White,
                    };
                    UserDialogs.Instance.Toast(toast);
                }
                else
                {
                    var toast = new ToastConfig("No Data Found")
                    {
                        BackgroundColor = System.Drawing.Color.Red,
                        MessageTextColor = System.Drawing.Color.White,
                    };
                    UserDialogs.Instance.Toast(toast);
                }
            }
        }

        void SetUIInterface()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            lblOutageInfo.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));

            // Only iOS gets this handler on the shared toolbar's back image.
            if (Device.RuntimePlatform == Device.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                TapGestureRecognizer backTap = new TapGestureRecognizer();
                backTap.Tapped += (s, e) => {

                    PopPage();
                    // The back-page marker is cleared after popping, once this page has been left.
                    Strings.BackPage = "";

                };
                // Clearing first keeps the back image at exactly one tap handler, replacing any
                // handler another page attached.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(backTap);
            }
        }

        void PopPage()
        {
            try
            {
                // The detail page is used only when it is a NavigationPage. Otherwise nothing is
                // popped.
                NavigationPage navigationPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;

                if (navigationPage != null)
                {
                    navigationPage.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}

/*
 * Backs a page that lists smart prepaid meter alerts. Running GetDataCommand with a
 * ClsAlertsRequest checks the network, shows a loading dialog, fetches alert strings for the
 * request's CaNumber and MeterNumber, and appends a parsed description from each one to
 * SetListAlert. Every user-facing message is chosen in Hindi or English from DashboardPage.Lang.
 * The collection is created once in the constructor and only appended to here, so repeated runs
 * add to earlier results. Bindings see new items through the ObservableCollection and see a
 * replaced collection through PropertyChanged.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace VELTEZA
{
    public class SmartPrepaidAlertsViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand GetDataCommand
        {
            get; set;
        }

        /// <summary>
        /// Backing field for SetListAlert.
        /// </summary>
        ObservableCollection<ClsSmartPrepaidAlerts> list;

        #region Constructor
        public SmartPrepaidAlertsViewModel()
        {
            // Created before any command can run, so GetAlets can add items without a null check.
            SetListAlert = new ObservableCollection<ClsSmartPrepaidAlerts>();
            // The command passes its parameter as obj, which GetAlets casts to ClsAlertsRequest. A
            // parameter of any other type throws inside the try and ends in the "no data" toast.
            GetDataCommand = new Command(GetAlets);
        }

        private async void GetAlets(object obj)
        {
            try
            {

       

            // Validation shows its own offline toast, so returning here skips the loading dialog
            // entirely.
            if (!Validation())
            {                
                 return;
            }
            // Any Lang value other than "hi" falls back to English.
            if (DashboardPage.Lang == "hi")
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
            }
            else 
            {
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please Wait..");
            }


            ClsAlertsRequest request = (ClsAlertsRequest)obj;
           
            // For example, CaNumber "123" and MeterNumber "M9" give the query "ca=123&meter=M9".
            ArrayOfString reply =await WebServices.FetchSmartMeter("ca=" + request.CaNumber + "&meter=" + request.MeterNumber, URLS.BaseURL_Test_SmartMeter ,URLS.FetchSmartMeterAlerts);
           
            // Closed before parsing starts. The catch block closes it again for failures that
            // happen before this line.
            Acr.UserDialogs.UserDialogs.Instance.HideLoading();               

            // A null reply shows the "no data" toast. An empty array adds nothing and shows no
            // toast.
            if (reply != null)
                {
                    foreach(var n in reply.@string)
                    {
                        // Entries without '#' are skipped. For "a#b#c", Split gives three parts
                        // and the third part, "c", becomes the Description.
                        if (n.Contains("#"))
                        {
                            var t = n.Split('#');
                            if (t != null)
                                SetListAlert.Add(new ClsSmartPrepaidAlerts() { Description = t[2] });

                        }

                    }
            }

            else
            {
                if (DashboardPage.Lang == "hi")
                {
                    var t = new Acr.UserDialogs.ToastConfig("कोई डेटा नहीं मिला");
                    t.BackgroundColor = System.Drawing.Color.Red;
                    t.MessageTextColor = System.Drawing.Color.White;
                    Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                }
                else
                {
                    var t = new Acr.UserDialogs.ToastConfig("No Data Found");
                    t.BackgroundColor = System.Drawing.Color.Red;
                    t.MessageTextColor = System.Drawing.Color.White;
                    Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                }
        }
              }

            catch (Exception ex)
            {
                // Any exception in the try, whether from the cast, the call or parsing, ends here
                // with the same toast as a null reply.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    var t = new Acr.UserDialogs.ToastConfig("कोई डेटा नहीं मिला");
                    t.BackgroundColor = System.Drawing.Color.Red;
                    t.MessageTextColor = System.Drawing.Color.White;
                    Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                }
                else
                {
                    var t = new Acr.UserDialogs.ToastConfig("No Data Found");
                    t.BackgroundColor = System.Drawing.Color.Red;
                    t.MessageTextColor = System.Drawing.Color.White;
                    Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                }
            }
        }      

        /// <summary>
        /// Returns false after a language-specific toast when no connection is reported, and true
        /// otherwise.
        /// </summary>
        private bool Validation()
        {
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                if (DashboardPage.Lang == "hi")
                {
                    var t = new Acr.UserDialogs.ToastConfig("कृपया इंटरनेट सक्षम करें।");
                    t.BackgroundColor = System.Drawing.Color.Red;
                    t.MessageTextColor = System.Drawing.Color.White;
                    Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                }
                else
                {
                    var t = new Acr.UserDialogs.ToastConfig("Please Enable Internet");
                    t.BackgroundColor = System.Drawing.Color.Red;
                    t.MessageTextColor = System.Drawing.Color.White;
                    Acr.UserDialogs.UserDialogs.Instance.Toast(t);
                }
                return false;
            }
            return true;
        }
        #endregion


        #region "Set And Get Methods"
        /// <summary>
        /// The setter notifies under the property's own name, so bindings refresh when the whole
        /// collection is replaced.
        /// </summary>
        public ObservableCollection<ClsSmartPrepaidAlerts> SetListAlert
        {
            set
            {
                list = value;
                OnPropertyChanged("SetListAlert");
            }
            get
            {
                return list;
            }
        }
        #endregion

        #region "Event"
            /// <summary>
            /// Does nothing when no handler is attached.
            /// </summary>
            protected virtual void OnPropertyChanged(string PropName)
        {
            if (PropertyChanged == null)
                return;
            PropertyChanged(this, new PropertyChangedEventArgs(PropName));
        }
        #endregion
    }
}

/*
 * Lets the user look up an employee by ID and shows the result, with every alert in Hindi when
 * DashboardPage.Lang is "hi" and in English otherwise. A click on the button is checked for text,
 * then by validation for connectivity and a minimum length. GetEmployeeData then fetches the
 * details as a '#'-separated string and fills the labels. It then starts GetEmployeeImage, which
 * decodes a base64 photo. The field empNu is shared by both fetch methods, so an ID whose photo
 * has already loaded is not fetched again. The entry is capped at ten characters as the user
 * types.
 */
namespace VELTEZA
{
    using Acr.UserDialogs;
    using Plugin.Connectivity;
    using System;
    using System.IO;
    using System.Linq;
  
    using Xamarin.Forms;

    public partial class EmployeeVerificationPage : ContentPage
    {
        /// <summary>
        /// Device height from IDeviceSize, read only on iOS phones; SetUserInterface compares it
        /// with 568 to pick label sizes.
        /// </summary>
        public double h = 0;

        /// <summary>
        /// ID whose photo was last decoded; it is set only in GetEmployeeImage. It starts empty,
        /// but the click handler rejects empty text, so an empty entry never matches it.
        /// </summary>
        private string empNu = string.Empty;

        public EmployeeVerificationPage()
        {
            this.InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Clears the shared Strings.BackPage value, as the iOS back tap also does.
            Strings.BackPage = "";
            this.SetEvent();
            this.SetUserInterface();
            // Runs after SetUserInterface, so the page opens with the result area hidden and the
            // placeholder photo shown.
            this.InitialFeildsHide();
        }

        /// <summary>
        /// Hides every result view and restores the placeholder photo; also called before each new
        /// fetch so details from an earlier ID do not stay on screen.
        /// </summary>
        private void InitialFeildsHide() {
            this.imgCheck.IsVisible = false;
            this.lblempValid.IsVisible = false;
            this.imgEMP.Source = "emplyee_vrfctn_img.png";
            this.lblEmpDetails.IsVisible = false;
            this.lytEmpDetails.IsVisible = false;
        }
        /// <summary>
        /// Shows the result views and sizes the photo to 100 by 100; on tablets GetEmployeeImage
        /// later raises it to 200.
        /// </summary>
        private void InitialFeildsVisible()
        {
            this.imgCheck.IsVisible = true;
            this.lblempValid.IsVisible = true;
            this.lblEmpDetails.IsVisible = true;
            this.lytEmpDetails.IsVisible = true;
            this.imgEMP.HeightRequest = 100;
            this.imgEMP.WidthRequest = 100;
        }

        /// <summary>
        /// Pops the top page of the navigation stack held as Detail by the shared MasterDetails
        /// instance; PopAsync is not awaited and any exception is swallowed.
        /// </summary>
        private void PopPage()
        {
            try
            {
                var detail = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (detail != null)
                {
                    detail.PopAsync();
                }
            }
            catch (Exception)
            {
            }
        }

        private void SetUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;

                var tpDetail = new TapGestureRecognizer();
                tpDetail.Tapped += (d, e) =>
                {
                    this.PopPage();
                    Strings.BackPage = "";
                };

                // The back image is a shared toolbar view, so its old recognizers are cleared
                // first; otherwise handlers from earlier pages would also fire on a tap.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tpDetail);

                if (Device.Idiom == TargetIdiom.Phone)
                {
                    this.h = DependencyService.Get<IDeviceSize>().height();
                    // Heights up to 568 get size 12 and taller screens get 13. For example, 568
                    // gives 12 and 667 gives 13. Both branches set the button height to 30.
                    if (h <= 568)
                    {

                                this.lblEmpNo.FontSize = 12;
                                this.lblAgency.FontSize = 12;
                                this.lblEmpName.FontSize = 12; 
                                this.EmpNOLbl.FontSize = 12;
                                this.EMPlbl.FontSize = 12; 
                                this.agencyLBL.FontSize = 12;
                                this.btnViewDetails.HeightRequest = 30;
                           

                    }
                  
                    if (h > 568)
                    {
                        this.lblEmpNo.FontSize = 13;
                        this.lblAgency.FontSize =13;
                        this.lblEmpName.FontSize =13;

                        this.EmpNOLbl.FontSize =13;
                        this.EMPlbl.FontSize = 13;
                        this.agencyLBL.FontSize = 13;
                        this.btnViewDetails.HeightRequest = 30;



                    }



                }

              

               


            }
            
            // Applies on tablets of any platform: the medium named size for all labels, and a
            // button a quarter of App.width wide.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                this.btnViewDetails.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                this.btnViewDetails.WidthRequest = App.width / 4;
                this.btnViewDetails.HeightRequest = 50;
                this.lblempValid.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                this.lblEmpDetails.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                this.EmpNOLbl.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                this.lblEmpNo.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                this.EMPlbl.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                this.lblEmpName.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                this.lblAgency.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                this.agencyLBL.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));


            }



        }
        private void SetEvent()
        {
            this.btnViewDetails.Clicked += BtnViewDetails_Clicked;
            
        }

        private void BtnViewDetails_Clicked(object sender, EventArgs e)
        {
            // Null or empty text shows an alert. Any other text goes on to GetEmployeeData, which
            // is async void and runs without being awaited.
            if (this.entryEmpId.Text != null && this.entryEmpId.Text.Length > 0)
            {
                this.GetEmployeeData();
            }
            else
            {
                if (DashboardPage.Lang == "hi")
                {
                    this.DisplayAlert("चेतावनी", "कृपया अपनी कर्मचारी आईडी दर्ज करें।", "ठीक है");
                }
                else
                {
                    this.DisplayAlert("Alert!", "Please enter your employee id.", "OK");
                }
            }
        }

        #region Login Functionality

        /// <summary>
        /// Returns false when offline, whichever button the user picks, or when the ID is shorter
        /// than 5 characters. For example, "1234" fails and "12345" passes. Connectivity is checked
        /// first, so an offline user never sees the length alert. Text is non-null here because the
        /// click handler checked it.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> validation()
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                if (DashboardPage.Lang == "hi")
                {
                    if (await this.DisplayAlert("चेतावनी", "कृपया इंटरनेट सक्षम करें।", "सेटिंग खोलें", "नहीं"))
                    {
                        DependencyService.Get<IPreferences>().OpenInternetSetting();
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                if (await this.DisplayAlert("Alert!", "Please Enable Internet", "Open Setting", "No"))
                {
                    DependencyService.Get<IPreferences>().OpenInternetSetting();
                    return false;
                }
                else
                {
                    return false;
                }
            }
            if (this.entryEmpId.Text.Length < 5)
            {
                if (DashboardPage.Lang == "hi")
                {
                    // Not awaited, so false is returned while the alert is still showing.
                    this.DisplayAlert("चेतावनी", "अमान्य कर्मचारी आईडी", "ठीक है");
                }
                else
                {
                    this.DisplayAlert("Alert!", "Invalid Employee ID", "OK");
                }
                return false;
            }

            return true;
        }
            

        #endregion Login Functionality

        private async void GetEmployeeData() {
            try
            {
                if (await this.validation())
                {

                    // Skips the request when this ID's photo has already been loaded.
                    if (this.empNu.Equals(this.entryEmpId.Text))
                    {
                        if (DashboardPage.Lang == "hi")
                        {
                            await this.DisplayAlert("चेतावनी", "पहले ही प्राप्त हो गया", "ठीक है");
                        }
                        else
                        {
                            await this.DisplayAlert("Alert!", "Already Fetched", "OK");
                        }
                    }
                    else
                    {
                        this.InitialFeildsHide();
                        if (DashboardPage.Lang == "hi")
                        {
                            UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
                        }
                        else
                        {
                            UserDialogs.Instance.ShowLoading("Please Wait..");
                        }
                       

                        string mobileNumber = DependencyService.Get<IPreferences>().GetMobileNo();
                        string Can = DependencyService.Get<IPreferences>().GetCANumber();
                        // Sends the entered ID together with the stored mobile number.
                        string resp = await WebServices.GetEmployeeData(this.entryEmpId.Text,mobileNumber);
                        // Hidden before any alert so the loading overlay does not sit over the
                        // dialog. An exception from the call skips this line; the catch hides it.
                        UserDialogs.Instance.HideLoading();
                        if (resp == null)
                        {
                            if (DashboardPage.Lang == "hi")
                            {
                                await this.DisplayAlert("चेतावनी", "कोई डेटा नहीं मिला", "ठीक है");
                            }
                            else
                            {
                                await this.DisplayAlert("Alert!", "No Data Found", "OK");
                            }
                        }
                        else
                        {
                            // Any response containing "Invalid" counts as a rejected ID, and this
                            // is checked before the string is split.
                            if (resp.Contains("Invalid"))
                            {

                                if (DashboardPage.Lang == "hi")
                                {
                                    await this.DisplayAlert("चेतावनी", "अमान्य कर्मचारी आईडी", "ठीक है");
                                    
                                }
                                else
                                {
                                    await this.DisplayAlert("Alert!", "Invalid Employee ID", "OK");
                                }
                            }
                            else
                            {
                               

                                if (!string.IsNullOrEmpty(resp))
                                {
                                    // Expected layout is status#agency#name#number. For example,
                                    // "Valid#A#B#C" gives agency A, name B and number C. A status
                                    // other than "Valid" shows nothing. A valid status with fewer
                                    // than four fields throws into the catch below.
                                    string[] obj = resp.Split(new char[] { '#' });
                                    if (obj[0].Equals("Valid"))
                                    {
                                        this.lblEmpNo.Text = obj[3];
                                        this.lblEmpName.Text = obj[2];
                                        this.lblAgency.Text = obj[1];
                                        this.InitialFeildsVisible();
                                        // Not awaited. GetEmployeeImage reads the ID synchronously
                                        // before its first await, so it still gets it before the
                                        // next line clears the entry.
                                        this.GetEmployeeImage();
                                        this.entryEmpId.Text = "";
                                    }
                                }


                            }

                        }

                    }
                }
            }
            catch (Exception e)
            {
                // Covers exceptions thrown by the web call before the loading overlay was hidden.
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await this.DisplayAlert("चेतावनी", "कुछ गलत हो गया। कृपया पुन: प्रयास करें।", "ठीक है");
                   
                }
                else
                {
                    await this.DisplayAlert("Alert!", "Sorry, Something Went Wrong", "OK");
                }
            }

        }

        /// <summary>
        /// Runs its own loading overlay for the photo request. An empty response leaves the
        /// placeholder and empNu as they were, so the same ID can be fetched again.
        /// </summary>
        private async void GetEmployeeImage() {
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
                // Runs with the ID still in the entry, since the caller clears it only after this
                // call starts; it is kept for the "Already Fetched" check.
                string empId = this.entryEmpId.Text;
                string resp = await WebServices.GetEmpImage(empId);
                UserDialogs.Instance.HideLoading();
                if (!string.IsNullOrEmpty(resp))
                {
                    // Tablets enlarge the photo from the 100 set by InitialFeildsVisible to 200.
                    if (Device.Idiom == TargetIdiom.Tablet)
                    {
                       
                        this.imgEMP.HeightRequest = 200;
                        this.imgEMP.WidthRequest = 200;
                    }

                    // Malformed base64 throws a FormatException into the catch, keeping the
                    // placeholder.
                    byte[] imageBytes = Convert.FromBase64String(resp);
                    // The factory builds a new MemoryStream over the captured bytes each time the
                    // image source is loaded.
                    imgEMP.Source = ImageSource.FromStream(() => new MemoryStream(imageBytes));
                    // Recorded only after a successful decode, so a failed photo does not block a
                    // retry of the same ID.
                    empNu = empId;
                }
          
          
                

            }
            catch (Exception e)
            {
                UserDialogs.Instance.HideLoading();
                if (DashboardPage.Lang == "hi")
                {
                    await this.DisplayAlert("चेतावनी", "कुछ गलत हो गया। कृपया पुन: प्रयास करें।", "ठीक है");
                }
                else
                {
                    await this.DisplayAlert("Alert!", "Sorry, Something Went Wrong", "OK");
                }
            }
        }

        /// <summary>
        /// Reverts any edit that makes the text longer than ten characters. For example, typing an
        /// eleventh character restores the previous ten-character value. Exceptions, such as one
        /// from null Text, are swallowed.
        /// </summary>
        private void EdtEmpNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                int maxEmpIdLength = 10;
                if (this.entryEmpId.Text.Length > maxEmpIdLength)
                {
                    this.entryEmpId.Text = e.OldTextValue;
                }
            }
            catch (Exception r)
            {
            }
        }
    }
}

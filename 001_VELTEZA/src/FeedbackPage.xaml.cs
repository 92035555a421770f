/*
 * Runs a customer feedback form: a category picker, a CA number picker filled from the local
 * SQLite CADetails table, contact entries, remarks and a five-star rating. The constructor builds
 * the layout, wires the star taps, fills both pickers and only then preselects the CA held in
 * DashboardPage.GlobalSelectedCA. Choosing a CA fetches the customer's mobile and email from
 * WebServices and locks the fields taken from the local record. Submitting checks connectivity,
 * then validation, maps the shown category label to a service code and posts it. CurrentResponse
 * and Feedback are the rating state shared by the star handlers, validation, the post and
 * ClearFields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Plugin.Connectivity;
using Acr.UserDialogs;
using SQLite;

namespace VELTEZA
{
	public partial class FeedbackPage : ContentPage
	{
		/// <summary>
		/// Per page, like Feedback, so a new page starts with no rating. Only the star taps and
		/// ClearFields change it, and validation treats None as "no rating given".
		/// </summary>
		public FeedbacResponse CurrentResponse = FeedbacResponse.None;
		/// <summary>
		/// Set once in the constructor from the platform ISQLite service, before any picker or CA
		/// lookup reads the CADetails table.
		/// </summary>
		SQLiteConnection dbconn;
		/// <summary>
		/// Text for the chosen star, sent both inside the combined comment and as its own argument
		/// of the second submission call.
		/// </summary>
		string Feedback = string.Empty;
		/// <summary>
		/// CA number copied from the dashboard when the page is built, before the picker is synced
		/// to it.
		/// </summary>
		string cA = "";
		public string MobileGlob = "", EmailGlob = "" ;
		ClsCustomerProfile profileOBJ = new ClsCustomerProfile();
		/// <summary>
		/// Filled from the '~'-separated customer detail response each time a CA is picked.
		/// </summary>
		ClsCustomerDetail cprofileOBJ = new ClsCustomerDetail();
		public FeedbackPage ()
		{
			InitializeComponent ();
			NavigationPage.SetHasNavigationBar(this, false);
			dbconn = DependencyService.Get<ISQLite>().GetConnection();
			SetUserInterface();
			SetUserEvent();
			SetPickerValue();
            GetSelectedCA();
		}

		/// <summary>
		/// Both label lists hold the same fifteen items in the same order, and BtnSubmit_Clicked
		/// matches these exact strings, so a label changed here must also be changed in that
		/// mapping.
		/// </summary>
		private void SetPickerValue()
		{
			if (DashboardPage.Lang == "hi")
			{
				pkrFeedbackType.Items.Add("ऐप संबंधी");
				pkrFeedbackType.Items.Add("नया कनेक्शन");
				pkrFeedbackType.Items.Add("नाम और श्रेणी परिवर्तन");
				pkrFeedbackType.Items.Add("पैमाइश");
				pkrFeedbackType.Items.Add("पढ़ना");
				pkrFeedbackType.Items.Add("बिलिंग");
				pkrFeedbackType.Items.Add("भुगतान");
				pkrFeedbackType.Items.Add("डिस्कनेक्शन और रिकवरी");
				pkrFeedbackType.Items.Add("बिजली की आपूर्ति");
				pkrFeedbackType.Items.Add("सड़क प्रकाश");
				pkrFeedbackType.Items.Add("चोरी होना");
				pkrFeedbackType.Items.Add("वेबसाइट");
				pkrFeedbackType.Items.Add("शिकायत देखभाल");
				pkrFeedbackType.Items.Add("मूल्य वर्धित सेवाएं");
				pkrFeedbackType.Items.Add("अन्य");
			}
			else
			{
				pkrFeedbackType.Items.Add("App Related");
				pkrFeedbackType.Items.Add("New Connection");
				pkrFeedbackType.Items.Add("Name & Category Change");
				pkrFeedbackType.Items.Add("Metering");
				pkrFeedbackType.Items.Add("Reading");
				pkrFeedbackType.Items.Add("Billing");
				pkrFeedbackType.Items.Add("Payment");
				pkrFeedbackType.Items.Add("Disconnection & Recovery");
				pkrFeedbackType.Items.Add("Power Supply");
				pkrFeedbackType.Items.Add("Street Lighting");
				pkrFeedbackType.Items.Add("Theft");
				pkrFeedbackType.Items.Add("Website");
				pkrFeedbackType.Items.Add("Complaint Handling");
				pkrFeedbackType.Items.Add("Value Added Services");
				pkrFeedbackType.Items.Add("Others");
			}

			var List = dbconn.Table<CADetails>();
			if (List.Count() > 0)
			{
				foreach (var items in List)
				{
					pkrCANumber.Items.Add(items.CANumber);
				}
			}
			else
			{
				// With no stored CA, the picker has nothing to select, so validation's CA check
				// stops every submit.
				if (DashboardPage.Lang == "hi")
				{
					pkrCANumber.Title = "कोई सीए नहीं";
				}
				else
				{
					pkrCANumber.Title = "No CA";
				}
			}
		}

		private void SetUserEvent()
		{
			// Each star image gets its own recognizer, so each tap goes to its own handler with a
			// fixed rating.
			var tapGestureRecognizer1 = new TapGestureRecognizer();
			btnStart1.GestureRecognizers.Add(tapGestureRecognizer1);
			tapGestureRecognizer1.Tapped += Start1Tap_Tapped;

			var tapGestureRecognizer2 = new TapGestureRecognizer();
			btnStart2.GestureRecognizers.Add(tapGestureRecognizer2);
			tapGestureRecognizer2.Tapped += Start2Tap_Tapped;

			var tapn3 = new TapGestureRecognizer();
			btnStart3.GestureRecognizers.Add(tapn3);
			tapn3.Tapped += Start3Tap_Tapped;

			var tapn4 = new TapGestureRecognizer();
			btnStart4.GestureRecognizers.Add(tapn4);
			tapn4.Tapped += Start4Tap_Tapped;


			var tapn5 = new TapGestureRecognizer();
			btnStart5.GestureRecognizers.Add(tapn5);
			tapn5.Tapped += Start5Tap_Tapped;

		}


		/// <summary>
		/// Returns true only when a connection is reported. Offline, it offers to open the internet
		/// settings but returns false whether or not the user accepts, so they must tap submit
		/// again. Any exception also gives false.
		/// </summary>
		async Task<bool> NetworkValidation()
		{
			try
			{
				if (!CrossConnectivity.Current.IsConnected)
				{
					if (DashboardPage.Lang == "hi")
					{
						if (await UserDialogs.Instance.ConfirmAsync("कृपया इंटरनेट सक्षम करें।", "चेतावनी", "सेटिंग खोलें", "नहीं"))
						{
							DependencyService.Get<IPreferences>().OpenInternetSetting();
							return false;
						}

						return false;

					}
					else
					{
						if (await UserDialogs.Instance.ConfirmAsync("Please Enable Internet", "Alert!", "Open Setting", "No"))
						{
							DependencyService.Get<IPreferences>().OpenInternetSetting();
							return false;
						}

						return false;
					}
				}
				else
				{
					return true;
				}

			}
			catch (Exception a)
			{
				return false;
			}
		}

		/// <summary>
		/// Order matters: connectivity first, then validation, and only after both pass are the
		/// pickers read, since validation has ensured that neither selection is null.
		/// </summary>
		async void BtnSubmit_Clicked(object sender, EventArgs e)
		{
			bool isnetwork = await NetworkValidation();
			if (!isnetwork)
			{
				return;
			}
			bool isvalidate = validation();
			if (!isvalidate)
			{
				return;
			}		
			var canumber = pkrCANumber.SelectedItem.ToString();
			// Stays empty if the selected label matches none of the branches below.
			var fdbkType = "";
			// Which label set is checked depends on DashboardPage.Lang at submit time; the label
			// set itself was loaded from Lang in the constructor. For example, "Metering" and
			// "पैमाइश" both become "MMG-METER INSTALLATION".
			if (DashboardPage.Lang == "hi")
			{
				if (pkrFeedbackType.SelectedItem.ToString() == "ऐप संबंधी")
				{
					fdbkType = "App Related";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "नया कनेक्शन")
				{
					fdbkType = "CMG-NEW CONNECTION";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "नाम और श्रेणी परिवर्तन")
				{
					fdbkType = "CMG-ATTRIBUTE CHANGE";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "पैमाइश")
				{
					fdbkType = "MMG-METER INSTALLATION";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "पढ़ना")
				{
					fdbkType = "MRG-READING RELATED";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "बिलिंग")
				{
					fdbkType = "RBG-BILL REVISION";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "भुगतान")
				{
					fdbkType = "RCG-PAYMENT RELATED";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "डिस्कनेक्शन और रिकवरी")
				{
					fdbkType = "RRG-DISCONNECTION/RECOVERY";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "बिजली की आपूर्ति")
				{
					fdbkType = "OPERATIONS-NO SUPPLY";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "सड़क प्रकाश")
				{
					fdbkType = "OPERATIONS-STREET LIGHT";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "चोरी होना")
				{
					fdbkType = "CEG-REPORTING OF THEFT";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "वेबसाइट")
				{
					fdbkType = "IT-WEBSITE &amp; MOBILE APP";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "शिकायत देखभाल")
				{
					fdbkType = "CS-COMPLAINT MANAGEMENT PROCESS";
				}
			    else if (pkrFeedbackType.SelectedItem.ToString() == "मूल्य वर्धित सेवाएं")
				{
					fdbkType = "BSG-DSM SCHEMES";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "अन्य")
				{
					fdbkType = "Others";
				}
			}
			else
			{
				if (pkrFeedbackType.SelectedItem.ToString() == "App Related")
				{
					fdbkType = "App Related";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "New Connection")
				{
					fdbkType = "CMG-NEW CONNECTION";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Name & Category Change")
				{
					fdbkType = "CMG-ATTRIBUTE CHANGE";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Metering")
				{
					fdbkType = "MMG-METER INSTALLATION";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Reading")
				{
					fdbkType = "MRG-READING RELATED";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Billing")
				{
					fdbkType = "RBG-BILL REVISION";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Payment")
				{
					fdbkType = "RCG-PAYMENT RELATED";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Disconnection & Recovery")
				{
					fdbkType = "RRG-DISCONNECTION/RECOVERY";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Power Supply")
				{
					fdbkType = "OPERATIONS-NO SUPPLY";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Street Lighting")
				{
					fdbkType = "OPERATIONS-STREET LIGHT";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Theft")
				{
					fdbkType = "CEG-REPORTING OF THEFT";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Website")
				{
					fdbkType = "IT-WEBSITE &amp; MOBILE APP";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Complaint Handling")
				{
					fdbkType = "CS-COMPLAINT MANAGEMENT PROCESS";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Value Added Services")
				{
					fdbkType = "BSG-DSM SCHEMES";
				}
				else if (pkrFeedbackType.SelectedItem.ToString() == "Others")
				{
					fdbkType = "Others";
				}
			}



			// The mobile number is taken from stored preferences, not from the edtMobile entry.
			var MobileNo = DependencyService.Get<IPreferences>().GetMobileNo();
			var email = edtEmail.Text;
			// Example: remarks "Late bill" with four stars gives "Remarks : Late bill,Feedback :
			// Happy".
			var comment = "Remarks : " + edtRemarks.Text + "," + "Feedback : " + Feedback;

			if (DashboardPage.Lang == "hi")
			{
				UserDialogs.Instance.ShowLoading("कृपया प्रतीक्षा करें..");
			}
			else
			{
				UserDialogs.Instance.ShowLoading("Please Wait..");
			}
			var res = await WebServices.FeedbackPost(edtName.Text, fdbkType, MobileNo, canumber, "", email, "", comment);

			// The second submission runs only when the response equals "TRUE" exactly, and its
			// result is not checked. The thank-you branch below tests Contains("TRUE") instead.
			if (res == "TRUE")
			{
				await WebServices.Submit_Feedback_To_Anubhav(edtName.Text, MobileNo, canumber, edtRemarks.Text, edtAddress.Text, email, fdbkType, Feedback);
			}
			// The loading dialog stays up through both web calls.
			UserDialogs.Instance.HideLoading();
			if (!string.IsNullOrEmpty(res))
			{
				if (res.Contains("TRUE"))
				{
					// The form is reset before the thank-you alert, so the user sees an empty form
					// behind the alert.
					ClearFields();
					if (DashboardPage.Lang == "hi")
					{
						await DisplayAlert("चेतावनी", "आपकी प्रतिक्रिया के लिए आपका धन्यवाद", "ठीक है");
					}
					else
					{
						await DisplayAlert("Alert!", "Thank You For Your Feedback", "OK");
					}

				}
				else
				{
					if (DashboardPage.Lang == "hi")
					{
						await DisplayAlert("चेतावनी", "क्षमा करें, कुछ गलत हो गया", "ठीक है");
					}
					else
					{
						await DisplayAlert("Alert!", "Sorry, Something Went Wrong", "OK");
					}

				}
			}
			else
			{
				if (DashboardPage.Lang == "hi")
				{
					await DisplayAlert("चेतावनी", "क्षमा करें, कुछ गलत हो गया", "ठीक है");
				}
				else
				{
					await DisplayAlert("Alert!", "Sorry, Something Went Wrong", "OK");
				}

			}
		}

		/// <summary>
		/// Resets the pickers, name, email, remarks, stars and rating state. The address and mobile
		/// entries and their IsEnabled flags are left as they are.
		/// </summary>
		void ClearFields()
		{
			pkrFeedbackType.SelectedItem = null;
			pkrCANumber.SelectedItem = null;
			edtName.Text = string.Empty;
			edtEmail.Text = string.Empty;
			edtRemarks.Text = string.Empty;
			btnStart1.Source = "star_icon.png";
			btnStart2.Source = "star_icon.png";
			btnStart3.Source = "star_icon.png";
			btnStart4.Source = "star_icon.png";
			btnStart5.Source = "star_icon.png";
			imgResponse.Source = "";
			CurrentResponse = FeedbacResponse.None;
			Feedback = string.Empty;
		}

		/// <summary>
		/// On iOS, the shared toolbar back image has its old recognizers cleared, so a tap runs
		/// only this page's pop. On tablets, fonts are enlarged and the submit button is sized to a
		/// quarter of App.width.
		/// </summary>
		void SetUserInterface()
		{


			if (Device.OS == TargetPlatform.iOS)
			{
				ToolbarView.Current._backImage.IsVisible = true;
				var tapGestureRecognizer3 = new TapGestureRecognizer();
				tapGestureRecognizer3.Tapped += (sender, e) =>
				{
					PopPage();
					// Cleared after the pop is requested.
					Strings.BackPage = "";
				};
				ToolbarView.Current._backImage.GestureRecognizers.Clear();
				ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer3);
				if (Device.Idiom == TargetIdiom.Phone)
				{
					btnSubmit.HeightRequest = 30;
				}
			}



			if (Device.Idiom == TargetIdiom.Tablet)
			{
				lblFdback.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				lblName.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				lblEmail.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				lblCaNumber.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				lblRemarks.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				edtName.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				edtEmail.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				edtRemarks.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				btnSubmit.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
				btnSubmit.WidthRequest = App.width / 4;
				btnSubmit.HeightRequest = 50;
			}

		}


		/// <summary>
		/// Each star handler follows the same pattern: set the smiley image, the enum value and the
		/// Feedback text, highlight that star, then move focus to submit.
		/// </summary>
		void Start1Tap_Tapped(object sender, EventArgs e)
		{
			imgResponse.Source = "very_bad_smiley.png";
			CurrentResponse = FeedbacResponse.VeryBad;
			Feedback = "Extremely Unhappy";
			ChangeStarOnTocuh(1);
			btnSubmit.Focus();

		}

		void Start2Tap_Tapped(object sender, EventArgs e)
		{
			imgResponse.Source = "bad_smiley.png";
			CurrentResponse = FeedbacResponse.Bad;
			Feedback = "Unhappy";
			ChangeStarOnTocuh(2);
			btnSubmit.Focus();
		}

		void Start3Tap_Tapped(object sender, EventArgs e)
		{
			imgResponse.Source = "okay_smiley.png";
			CurrentResponse = FeedbacResponse.Ok;
			Feedback = "Neither Happy Nor Unhappy";
			ChangeStarOnTocuh(3);
			btnSubmit.Focus();
		}

		void Start4Tap_Tapped(object sender, EventArgs e)
		{
			imgResponse.Source = "good_smiley.png";
			CurrentResponse = FeedbacResponse.Good;
			Feedback = "Happy";
			ChangeStarOnTocuh(4);
			btnSubmit.Focus();
		}
		void Start5Tap_Tapped(object sender, EventArgs e)
		{
			imgResponse.Source = "amazing_smiley.png";
			CurrentResponse = FeedbacResponse.amazing;
			Feedback = "Extremely Happy";
			ChangeStarOnTocuh(5);
			btnSubmit.Focus();
		}

		/// <summary>
		/// Only the tapped star gets the highlighted image and the other four are reset, so stars
		/// do not fill up cumulatively. A Number outside 1–5 changes nothing.
		/// </summary>
		void ChangeStarOnTocuh(int Number)
		{
			if (Number == 1)
			{
				btnStart1.Source = "star_ontouch.png";
				btnStart2.Source = "star_icon.png";
				btnStart3.Source = "star_icon.png";
				btnStart4.Source = "star_icon.png";
				btnStart5.Source = "star_icon.png";
			}
			if (Number == 2)
			{
				btnStart2.Source = "star_ontouch.png";
				btnStart1.Source = "star_icon.png";
				btnStart3.Source = "star_icon.png";
				btnStart4.Source = "star_icon.png";
				btnStart5.Source = "star_icon.png";
			}
			if (Number == 3)
			{
				btnStart3.Source = "star_ontouch.png";
				btnStart1.Source = "star_icon.png";
				btnStart2.Source = "star_icon.png";
				btnStart4.Source = "star_icon.png";
				btnStart5.Source = "star_icon.png";

			}
			if (Number == 4)
			{
				btnStart4.Source = "star_ontouch.png";
				btnStart1.Source = "star_icon.png";
				btnStart2.Source = "star_icon.png";
				btnStart3.Source = "star_icon.png";
				btnStart5.Source = "star_icon.png";
			}
			if (Number == 5)
			{
				btnStart5.Source = "star_ontouch.png";
				btnStart1.Source = "star_icon.png";
				btnStart2.Source = "star_icon.png";
				btnStart3.Source = "star_icon.png";
				btnStart4.Source = "star_icon.png";
			}
		}


		/// <summary>
		/// Checks run in a fixed order, and the first failure shows its alert and returns false.
		/// The alerts are not awaited, so the result comes back at once and the user fixes one
		/// field per attempt.
		/// </summary>
		bool validation()
		{
			if (pkrFeedbackType.SelectedItem == null)
			{
				if (DashboardPage.Lang == "hi")
				{
					DisplayAlert("चेतावनी", "कृपया प्रतिक्रिया के प्रकार को चुनें।", "ठीक है");
				}
				else
				{
					DisplayAlert("Alert!", "Please select feedback type", "OK");
				}

				return false;
			}
			if (pkrCANumber.SelectedItem == null)
			{
				if (DashboardPage.Lang == "hi")
				{
					DisplayAlert("चेतावनी", "कृपया सीए नंबर चुनें।", "ठीक है");
				}
				else
				{
					DisplayAlert("Alert!", "Please select ca number", "OK");
				}
				return false;
			}
			if (string.IsNullOrEmpty(edtEmail.Text))
			{
				if (DashboardPage.Lang == "hi")
				{
					DisplayAlert("चेतावनी", "कृपया ईमेल आईडी दर्ज करें।","ठीक है");
				}
				else
				{
					DisplayAlert("Alert!", "Please enter email id", "OK");
				}
				return false;
			}

			var regex = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");
			var match = regex.Match(edtEmail.Text);
			if (!match.Success)
			{
				if (DashboardPage.Lang == "hi")
				{
					DisplayAlert("चेतावनी", "मान्य ईमेल आईडी दर्ज करें।", "ठीक है");
				}
				else
				{
					DisplayAlert("Alert!", "Enter valid email id", "OK");
				}
				return false;
			}

			if (string.IsNullOrEmpty(edtRemarks.Text))
			{
				if (DashboardPage.Lang == "hi")
				{
					DisplayAlert("चेतावनी", "कृपया टिप्पणी दर्ज करें।", "ठीक है");
				}
				else
				{
					DisplayAlert("Alert!", "Please enter remarks", "OK");
				}
				return false;
			}
			if (CurrentResponse == FeedbacResponse.None)
			{
				if (DashboardPage.Lang == "hi")
				{
					DisplayAlert("चेतावनी", "कृपया रेटिंग दें।", "ठीक है");
				}
				else
				{
					DisplayAlert("Alert!", "Please give rating", "OK");
				}

				return false;
			}
			return true;

		}

		/// <summary>
		/// If the dashboard's CA is in the local table, name and address are filled and the contact
		/// entries are locked. The CA is stored in preferences even when no record is found.
		/// </summary>
		public void GetSelectedCA()
		{
				cA = DashboardPage.GlobalSelectedCA;
				var caList = dbconn.Query<CADetails>("select * from CADetails where CANumber=?", cA);
				if (caList.Count > 0)
				{
					edtName.Text = caList.FirstOrDefault().Name;
					edtAddress.Text = caList.FirstOrDefault().Address;
					edtMobile.IsEnabled = false;
					edtEmail.IsEnabled = false;
					edtAddress.IsEnabled = false;
					edtName.IsEnabled = false;
				}
				DependencyService.Get<IPreferences>().SetCANumber(cA);
				// IndexOf returns -1 when the CA is not among the picker items, which leaves the
				// picker with nothing selected.
				var index = pkrCANumber.Items.IndexOf(cA);
				pkrCANumber.SelectedIndex = index;

		}
		public async void Handle_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// ClearFields sets the selection to null, which lands here and does nothing.
				if (pkrCANumber.SelectedItem == null)
				{
					return;
				}

				var CA = pkrCANumber.SelectedItem.ToString();
				// Convert.ToInt64 throws on a non-numeric CA. The catch below then skips the local
				// lookup and the SetCANumber call.
				string getCustomerDetailStr = await WebServices.getCustomerDetail(Convert.ToInt64(CA));
				if (getCustomerDetailStr != null)
				{
					string[] strArray = getCustomerDetailStr.Split(new char[] { '~' });

					// At least five '~'-separated parts are needed, in the order mobile, email,
					// first, middle, last name. For example, "m~e~f~mid~l" fills mobile with "m"
					// and email with "e"; a shorter reply leaves both entries unchanged.
					if (strArray.Length > 4)
					{
						cprofileOBJ.MobileNo = strArray[0].Trim();
						cprofileOBJ.EmailAddress = strArray[1].Trim();
						cprofileOBJ.FirstName = strArray[2].Trim();
						cprofileOBJ.MiddleName = strArray[3].Trim();
						cprofileOBJ.LastName = strArray[4].Trim();

						edtMobile.Text = cprofileOBJ.MobileNo;
						edtEmail.Text = cprofileOBJ.EmailAddress;
					}
				}

				// Runs even when the web call returned null, so name and address still come from
				// the local record.
				var caList = dbconn.Query<CADetails>("select * from CADetails where CANumber=?", CA);
				if (caList.Count > 0)
				{
					edtName.Text = caList.FirstOrDefault().Name;
					edtAddress.Text = caList.FirstOrDefault().Address;
					edtMobile.IsEnabled = false;
					edtEmail.IsEnabled = false;
					edtAddress.IsEnabled = false;
					edtName.IsEnabled = false;
				}


				DependencyService.Get<IPreferences>().SetCANumber(CA);
			}
			catch (Exception a)
			{

			}
		}
		/// <summary>
		/// Pops the top page of the master-detail navigation stack without awaiting it. Any
		/// exception is swallowed, so a failed pop leaves the page in place.
		/// </summary>
		void PopPage()
		{
			try
			{
				var navPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
				if (navPage != null)
				{
					navPage.PopAsync();
				}
			}
			catch (Exception)
			{

			}
		}
		/// <summary>
		/// Replaces the detail with a new NavigationPage rooted at the given page, which drops the
		/// current navigation stack.
		/// </summary>
		void NavigateDetailPage(Page page)
		{
			MasterDetails.masterDetailInstatnce.Detail = new NavigationPage(page);
		}

	}
}

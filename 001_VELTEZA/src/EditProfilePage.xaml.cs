/*
 * Shows a customer's first name, last name, phone and email in edit fields, and opens a popup to
 * add or edit the email. The constructor stores the passed ClsCustomerDetail, sets up the platform
 * and tablet layout, wires the email label tap, then copies the values into the fields. The same
 * object is later handed to the popup, so the page and the popup share one instance.
 */
using Rg.Plugins.Popup.Extensions;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VELTEZA
{
    public partial class EditProfilePage : ContentPage
    {
        /// <summary>
        /// Kept so the email tap handler can pass it on. It is stored by reference, not copied.
        /// </summary>
        ClsCustomerDetail _obj;
        public EditProfilePage(ClsCustomerDetail obj)
        {
            InitializeComponent();
            _obj = obj;
            SetHasUserInterface();
            SetUserEvent();
            SetValueLabel(obj);
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void SetValueLabel(ClsCustomerDetail obj)
        {
            // Only four of the detail's fields are copied. Edits made in these fields are not
            // written back to obj here.
            edtFirstName.Text = obj.FirstName;
            edtLastName.Text = obj.LastName;
            edtPhone.Text = obj.MobileNo;
            edtEmail.Text = obj.EmailAddress;
        }

        private void SetUserEvent()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            // The recognizer is added before its handler is attached. Both happen before any tap
            // can arrive, so the order has no effect.
            lblAddEmail.GestureRecognizers.Add(tapGestureRecognizer);
            tapGestureRecognizer.Tapped += AddEditEmailTap_Tapped;
        }

        private void AddEditEmailTap_Tapped(object sender, EventArgs e)
        {
            Navigation.PushPopupAsync(new EditAddEmailPopup(_obj));
        }

        private void SetHasUserInterface()
        {
            if (Device.OS == TargetPlatform.iOS)
            {
                ToolbarView.Current._backImage.IsVisible = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (d, e) =>
                {
                    PopPage();
                    Strings.BackPage = "";
                };
                // Clearing first replaces any back-tap handler that another page left on the
                // shared toolbar image.
                ToolbarView.Current._backImage.GestureRecognizers.Clear();
                ToolbarView.Current._backImage.GestureRecognizers.Add(tapGestureRecognizer);
            }

            // On tablets, the input fields and main labels get the Medium font size, while the
            // secondary labels get Default.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                lblLname.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblPerInfo.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                edtLastName.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                edtFirstName.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                edtPhone.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                edtEmail.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblFname.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                lblEmailText.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
                lblPhone.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
                lblAddEmail.FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label));
            }
        }
        private void PopPage()
        {
            try
            {
                // Only a NavigationPage detail is popped; any other detail type is skipped.
                // Exceptions are caught and dropped.
                var navPage = MasterDetails.masterDetailInstatnce.Detail as NavigationPage;
                if (navPage != null)
                {
                    navPage.PopAsync();
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}

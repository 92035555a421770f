using System;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace VELTEZA
{
    public partial class AlertPopUp : PopupPage
    {
        /// <summary>
        /// Shows one stored push alert: its title, message and the time it arrived.
        /// </summary>
        public AlertPopUp(ClsAlerts alert)
        {
            InitializeComponent();
            lblTitle.Text = alert.Title;
            lblMessage.Text = alert.Message;
            lblTime.Text = alert.Time.ToString("dd-MM-yyyy hh:mm tt");
        }

        void BtnClose_Clicked(object sender, EventArgs e)
        {
            Navigation.PopPopupAsync();
        }
    }
}

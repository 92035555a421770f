// Stand-in of the Acr.UserDialogs plug-in (no registry serves it here): alerts and confirms go through
// Page.DisplayAlert, so the device shows and answers them; the loading text and the toasts are kept
// for the device's screen.
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public System.Drawing.Color? BackgroundColor { get; set; }
        public System.Drawing.Color? MessageTextColor { get; set; }

        public ToastConfig SetBackgroundColor(System.Drawing.Color color)
        {
            BackgroundColor = color;
            return this;
        }

        public ToastConfig SetMessageTextColor(System.Drawing.Color color)
        {
            MessageTextColor = color;
            return this;
        }
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>The loading text on screen, null when none.</summary>
        public string LoadingText { get; private set; }

        /// <summary>Toasts not yet shown by the device.</summary>
        public List<string> Toasts { get; } = new List<string>();

        public void ShowLoading(string title = null)
        {
            LoadingText = title ?? "Loading...";
        }

        public void HideLoading()
        {
            LoadingText = null;
        }

        public void Toast(string message)
        {
            Toast(new ToastConfig(message));
        }

        public void Toast(ToastConfig config)
        {
            lock (Toasts)
            {
                Toasts.Add(config.Message);
            }
        }

        public void Alert(string message, string title = null, string okText = "OK")
        {
            Application.Current.MainPage.DisplayAlert(title, message, okText);
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = "OK", string cancelText = "Cancel")
        {
            return Application.Current.MainPage.DisplayAlert(title, message, okText, cancelText);
        }
    }
}

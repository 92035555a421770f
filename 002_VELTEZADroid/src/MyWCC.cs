/*
 * Routes two WebView requests out of the page. A window opened by script over a link becomes an
 * outside view intent for that link. File inputs start a picker through MainActivity and send the
 * chosen result back to the page. The older openFileChooser path asks for one image and returns a
 * single Uri. The OnShowFileChooser path uses the page's own chooser settings and returns an
 * array. Both paths share mUploadMessage and one request code, so only the latest pending callback
 * gets the result.
 */
using System;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Content.PM;
using Android.Support.V4.Content.PM;
using Java.Interop;
using Android.Provider;
using VELTEZA.Droid;

namespace VELTEZA.Droid
{
    class MyWCC : WebChromeClient
    {
        /// <summary>
        /// Request code that both result handlers check before using a result.
        /// </summary>
        private static int FILECHOOSER_RESULTCODE = 1;
        /// <summary>
        /// Pending page callback. It is set when a picker starts and cleared once a value is
        /// delivered.
        /// </summary>
        private IValueCallback mUploadMessage;
        
        

        public override bool OnJsAlert(Android.Webkit.WebView view, string url, string message, Android.Webkit.JsResult result)
        {
            
            return base.OnJsAlert(view, url, message, result);
        }
        public override void OnReceivedTitle(Android.Webkit.WebView view, string title)
        {
            base.OnReceivedTitle(view, title);
        }

        public override bool OnCreateWindow(Android.Webkit.WebView view, bool isDialog, bool isUserGesture, Android.OS.Message resultMsg)
        {
            // Extra holds the link target when the hit test lands on a link.
            WebView.HitTestResult result = view.GetHitTestResult();
            String data = result.Extra;
            // A window opened by script with no link under the touch gets the default handling.
            if (data == null)
                return base.OnCreateWindow(view, isDialog, isUserGesture, resultMsg);
            Context context = view.Context;
            Intent browserIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(data));
            context.StartActivity(browserIntent);
            // Returning true marks the window as handled, so the WebView creates no new window.
            return true;
        }

        /// <summary>
        /// Export registers the method with the Java side so the WebView runtime can call it by
        /// name.
        /// </summary>
        [Export]
        public void openFileChooser(IValueCallback uploadMsg, Java.Lang.String acceptType, Java.Lang.String capture)
        {
            mUploadMessage = uploadMsg;
            var mainActivity = Xamarin.Forms.Forms.Context as MainActivity;

            Intent i = new Intent(Intent.ActionGetContent);
            i.AddCategory(Intent.CategoryOpenable);
            i.SetType("image/*");
            mainActivity.StartActivity(Intent.CreateChooser(i, "File Chooser"), FILECHOOSER_RESULTCODE, OnActivityResult);

        }

        //Callback for when the result from FileSelection is returned
        void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                if (requestCode == FILECHOOSER_RESULTCODE)
                {
                    if (mUploadMessage == null)
                        return;
                    // A cancelled or empty pick still calls back, with null, so the page's request
                    // is answered.
                    Java.Lang.Object result = data == null || resultCode != Result.Ok ? null : data.Data;
                    mUploadMessage.OnReceiveValue(result);
                    // Clearing the callback makes a later result with the same code return early
                    // at the null check.
                    mUploadMessage = null;
                }
            }
            catch (Exception ex)
            {

            }
        }


        void OnActivityResultLandroid(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                if (requestCode == FILECHOOSER_RESULTCODE)
                {
                    if (mUploadMessage == null)
                        return;
                    // ParseResult turns the result code and intent into a Uri array, or null when
                    // nothing was picked.
                    Java.Lang.Object[] result = FileChooserParams.ParseResult((int)resultCode, data);
                    mUploadMessage.OnReceiveValue(result);
                    mUploadMessage = null;
                }
            }
            catch (Exception ex)
            {

            }
        }

        public override bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, WebChromeClient.FileChooserParams fileChooserParams)
        {
            var mainActivity = Xamarin.Forms.Forms.Context as MainActivity;

            mUploadMessage = filePathCallback;


            Intent i = fileChooserParams.CreateIntent();
            mainActivity.StartActivity(i, FILECHOOSER_RESULTCODE, this.OnActivityResultLandroid);
            // True tells the WebView that the callback will be invoked later.
            return true;
        }

        
    }
}

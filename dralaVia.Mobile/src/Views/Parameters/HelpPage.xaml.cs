/*
 * Builds a help screen that shows the app version and the stored user mail. It plays the help
 * video inside a web view through inline HTML, and opens the same video in the external browser
 * when the play handler runs.
 */
using System;
using dralaVia.Mobile.Core.Configuration;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Parameters
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : ContentPage
    {
        const string LinkVideo = "https://www.youtube.com/embed/nh2SKdXzVD0";
        public HelpPage()
        {
            InitializeComponent();
            lblVersionNumber.Text = "V : " + AppInfo.VersionString;
            userNameMail.Text = Settings.Current.Mail;

            // The iframe is sized to 100% of the web view, so this height sets the player size.
            webViewYotube.HeightRequest = 400;

            // The iframe source repeats the LinkVideo address as literal text, so changing the
            // video means editing both.
            this.webViewYotube.Source = new HtmlWebViewSource
            {
                Html = @"<html><body >  
                        <iframe width=100% height=100% src='https://www.youtube.com/embed/nh2SKdXzVD0'frameborder='0' allow='accelerometer; autoplay; encrypted-media; gyroscope;picture-in-picture' allowfullscreen></iframe> </body></html>"
            };
        }

        void PlayStop_Clic(Object sender, EventArgs e)
        {
            // Opens the video outside the app as a fallback to the embedded player.
            CrossShare.Current.OpenBrowser(LinkVideo);
        }
    }

}

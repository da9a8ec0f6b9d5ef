using System;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomElements
{
    /// <summary>
    /// Reads an equipment's identifier: tapped, it asks for the code (as a scanner would read it
    /// off the barcode) and hands it to ScanDone.
    /// </summary>
    public class ScanButton : ContentView
    {
        public delegate void ScanDoneHandler(object sender, string e);

        public static readonly BindableProperty TextMsgProperty = BindableProperty.Create(nameof(TextMsg), typeof(string), typeof(ScanButton), "SCAN",
            propertyChanged: (b, o, n) => ((ScanButton)b)._button.Text = (string)n);

        private readonly Button _button;

        public event ScanDoneHandler ScanDone;

        public ScanButton()
        {
            _button = new Button { Text = TextMsg };
            _button.Clicked += OnClicked;
            Content = _button;
        }

        public string TextMsg
        {
            get => (string)GetValue(TextMsgProperty);
            set => SetValue(TextMsgProperty, value);
        }

        private async void OnClicked(object sender, EventArgs e)
        {
            var page = Application.Current?.MainPage;
            if (page == null) return;

            var code = await page.DisplayPromptAsync(TextMsg, "Code lu", "Valider", "Annuler");
            if (!string.IsNullOrWhiteSpace(code))
            {
                ScanDone?.Invoke(this, code.Trim());
            }
        }
    }
}

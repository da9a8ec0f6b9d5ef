using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A password field (Password, two-way) with a button that shows or hides what is typed.
    /// </summary>
    public class PasswordEntry : ContentView
    {
        public static readonly BindableProperty PasswordProperty = BindableProperty.Create(nameof(Password), typeof(string), typeof(PasswordEntry), null, BindingMode.TwoWay);

        public PasswordEntry()
        {
            var entry = new Entry { IsPassword = true, Placeholder = "Mot de passe", HorizontalOptions = LayoutOptions.FillAndExpand, AutomationId = ElementsIds.Pazzw0rdDebugEntryId };
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Password), BindingMode.TwoWay, source: this));

            var show = new AwesomeButton { Icon = AwesomeChar.FaEye, BackgroundColor = Color.Transparent, WidthRequest = 44 };
            show.Clicked += (s, e) =>
            {
                entry.IsPassword = !entry.IsPassword;
                show.Icon = entry.IsPassword ? AwesomeChar.FaEye : AwesomeChar.FaEyeSlash;
            };

            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, show } };
        }

        public string Password
        {
            get => (string)GetValue(PasswordProperty);
            set => SetValue(PasswordProperty, value);
        }
    }
}

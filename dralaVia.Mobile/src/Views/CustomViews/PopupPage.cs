using System;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A page opened as a modal: a title bar (Title and a close button that pops it) above
    /// PageContent.
    /// </summary>
    public abstract class PopupPage : ContentPageBase
    {
        public static readonly BindableProperty PageContentProperty = BindableProperty.Create(nameof(PageContent), typeof(View), typeof(PopupPage), null,
            propertyChanged: (b, o, n) => ((PopupPage)b)._contentHost.Content = (View)n);

        private readonly ContentView _contentHost = new ContentView { VerticalOptions = LayoutOptions.FillAndExpand };

        /// <summary>
        /// Backing value that the pages' TapLock overrides may keep their lock in.
        /// </summary>
        protected bool Tap;

        protected PopupPage()
        {
            var title = new Label
            {
                FontSize = 18,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation,
                AutomationId = "PopupPage_Title"
            };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            var close = new AwesomeButton
            {
                Icon = AwesomeChar.FaTimes,
                BackgroundColor = Color.Transparent,
                WidthRequest = 44,
                AutomationId = "PopupPage_Close"
            };
            close.Clicked += Close_OnClicked;

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 5),
                Children = { title, close }
            };

            Content = new StackLayout { Spacing = 0, Children = { header, _contentHost } };
        }

        public View PageContent
        {
            get => (View)GetValue(PageContentProperty);
            set => SetValue(PageContentProperty, value);
        }

        // The content, built before the XAML sets the template, takes the binding context a popup sets
        // before InitializeComponent (the template's presenter passes none on).
        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            SetInheritedBindingContext(Content, BindingContext);
        }

        private async void Close_OnClicked(object sender, EventArgs e)
        {
            if (TapLock) return;
            if (Navigation.ModalStack.Count > 0) await Navigation.PopModalAsync();
        }
    }
}

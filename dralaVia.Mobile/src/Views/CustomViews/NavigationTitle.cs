using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A navigation bar title on two lines: Title and, smaller, SubTitle.
    /// </summary>
    public class NavigationTitle : StackLayout
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(NavigationTitle), null,
            propertyChanged: (b, o, n) => ((NavigationTitle)b)._title.Text = (string)n);
        public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(nameof(SubTitle), typeof(string), typeof(NavigationTitle), null,
            propertyChanged: (b, o, n) => ((NavigationTitle)b).UpdateSubTitle());

        private readonly Label _title;
        private readonly Label _subTitle;

        public NavigationTitle()
        {
            Spacing = 0;
            VerticalOptions = LayoutOptions.Center;
            _title = new Label { FontSize = 18, FontAttributes = FontAttributes.Bold, TextColor = Color.White, LineBreakMode = LineBreakMode.TailTruncation };
            _subTitle = new Label { FontSize = 12, TextColor = Color.White, IsVisible = false };
            Children.Add(_title);
            Children.Add(_subTitle);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string SubTitle
        {
            get => (string)GetValue(SubTitleProperty);
            set => SetValue(SubTitleProperty, value);
        }

        private void UpdateSubTitle()
        {
            _subTitle.Text = SubTitle;
            _subTitle.IsVisible = !string.IsNullOrEmpty(SubTitle);
        }
    }
}

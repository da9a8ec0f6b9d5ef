using System;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A step of a form or a hub's entry: Text (and SubText), a mark of its State (not started,
    /// started, done, to process) and, when above 0, the Count of items waiting. Tapped carries
    /// the button, whose Arg tells the handler what it stands for.
    /// </summary>
    public class StepButton : DrawerButton
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(StepButton), null,
            propertyChanged: (b, o, n) => ((StepButton)b).UpdateLook());
        public static readonly BindableProperty SubTextProperty = BindableProperty.Create(nameof(SubText), typeof(string), typeof(StepButton), null,
            propertyChanged: (b, o, n) => ((StepButton)b).UpdateLook());
        public static readonly BindableProperty StateProperty = BindableProperty.Create(nameof(State), typeof(StepState), typeof(StepButton), StepState.NotStarted,
            propertyChanged: (b, o, n) => ((StepButton)b).UpdateLook());
        public static readonly BindableProperty ArgProperty = BindableProperty.Create(nameof(Arg), typeof(object), typeof(StepButton), null);
        public static readonly BindableProperty CountProperty = BindableProperty.Create(nameof(Count), typeof(int), typeof(StepButton), 0,
            propertyChanged: (b, o, n) => ((StepButton)b).UpdateLook());
        public static readonly BindableProperty FontSizeSubTextProperty = BindableProperty.Create(nameof(FontSizeSubText), typeof(double), typeof(StepButton), 12d,
            propertyChanged: (b, o, n) => ((StepButton)b).UpdateLook());
        public static readonly BindableProperty FontAttrMainTextProperty = BindableProperty.Create(nameof(FontAttrMainText), typeof(FontAttributes), typeof(StepButton), FontAttributes.None,
            propertyChanged: (b, o, n) => ((StepButton)b).UpdateLook());
        public static readonly BindableProperty IsHtmlProperty = BindableProperty.Create(nameof(IsHtml), typeof(bool), typeof(StepButton), false,
            propertyChanged: (b, o, n) => ((StepButton)b).UpdateLook());

        private readonly AwesomeLabel _stateIcon;
        private readonly Label _text;
        private readonly Label _subText;
        private readonly Label _count;
        private readonly Frame _frame;

        public event EventHandler Tapped;

        public StepButton()
        {
            _stateIcon = new AwesomeLabel { VerticalOptions = LayoutOptions.Center, FontSize = 20 };
            _text = new Label { VerticalOptions = LayoutOptions.Center };
            _subText = new Label { IsVisible = false };
            _count = new Label { IsVisible = false, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center, TextColor = Color.White };

            var texts = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, Children = { _text, _subText } };
            var countFrame = new Frame { Padding = new Thickness(8, 2), CornerRadius = 10, HasShadow = false, BackgroundColor = Color.FromHex(AppConfig.TextRed), Content = _count, VerticalOptions = LayoutOptions.Center };
            countFrame.SetBinding(IsVisibleProperty, new Binding(nameof(Label.IsVisible), source: _count));

            _frame = new Frame
            {
                Padding = new Thickness(12, 10),
                CornerRadius = 6,
                HasShadow = false,
                Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _stateIcon, texts, countFrame } }
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => { if (IsEnabled) Tapped?.Invoke(this, EventArgs.Empty); };
            _frame.GestureRecognizers.Add(tap);
            Content = _frame;
            UpdateLook();
        }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        public string SubText { get => (string)GetValue(SubTextProperty); set => SetValue(SubTextProperty, value); }

        public StepState State { get => (StepState)GetValue(StateProperty); set => SetValue(StateProperty, value); }

        public object Arg { get => GetValue(ArgProperty); set => SetValue(ArgProperty, value); }

        public int Count { get => (int)GetValue(CountProperty); set => SetValue(CountProperty, value); }

        public double FontSizeSubText { get => (double)GetValue(FontSizeSubTextProperty); set => SetValue(FontSizeSubTextProperty, value); }

        public FontAttributes FontAttrMainText { get => (FontAttributes)GetValue(FontAttrMainTextProperty); set => SetValue(FontAttrMainTextProperty, value); }

        /// <summary>
        /// SubText is HTML.
        /// </summary>
        public bool IsHtml { get => (bool)GetValue(IsHtmlProperty); set => SetValue(IsHtmlProperty, value); }

        private void UpdateLook()
        {
            if (_frame == null) return;
            _text.Text = Text;
            _text.FontAttributes = FontAttrMainText;
            _subText.Text = SubText;
            _subText.FontSize = FontSizeSubText;
            _subText.TextType = IsHtml ? TextType.Html : TextType.Text;
            _subText.IsVisible = !string.IsNullOrEmpty(SubText);
            _count.Text = Count.ToString();
            _count.IsVisible = Count > 0;

            switch (State)
            {
                case StepState.Finished:
                    _stateIcon.Icon = AwesomeChar.FaCheckCircle;
                    _stateIcon.TextColor = Color.FromHex("#90C84C");
                    _frame.BackgroundColor = Color.White;
                    break;
                case StepState.Started:
                    _stateIcon.Icon = AwesomeChar.FaPencil;
                    _stateIcon.TextColor = Color.FromHex(AppConfig.TextOrange);
                    _frame.BackgroundColor = Color.White;
                    break;
                case StepState.Atraiter:
                    _stateIcon.Icon = AwesomeChar.FaInbox;
                    _stateIcon.TextColor = Color.FromHex(AppConfig.TextBlue);
                    _frame.BackgroundColor = Color.FromHex(AppConfig.BackBlue);
                    break;
                default:
                    _stateIcon.Icon = AwesomeChar.FaCircleO;
                    _stateIcon.TextColor = Color.FromHex(AppConfig.TextSecondary);
                    _frame.BackgroundColor = Color.White;
                    break;
            }

            _text.TextColor = Color.FromHex(AppConfig.TextBlue);
        }
    }
}

using System.ComponentModel;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// Shows a page's message (its MessageBoxViewModel as BindingContext) in a box coloured by the
    /// message's type; BoxColor and TextColor, when set, take the place of those colours.
    /// </summary>
    public class MessageBox : ContentView
    {
        public static readonly BindableProperty BoxColorProperty = BindableProperty.Create(nameof(BoxColor), typeof(Color), typeof(MessageBox), Color.Default,
            propertyChanged: (b, o, n) => ((MessageBox)b).UpdateLook());
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(MessageBox), Color.Default,
            propertyChanged: (b, o, n) => ((MessageBox)b).UpdateLook());

        private readonly Frame _frame;
        private readonly Label _label;
        private readonly ActivityIndicator _indicator;
        private MessageBoxViewModel _viewModel;

        public MessageBox()
        {
            _label = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, AutomationId = "MessageBox_Message" };
            _label.SetBinding(Label.TextProperty, nameof(MessageBoxViewModel.Message));
            _indicator = new ActivityIndicator { IsVisible = false, IsRunning = false, WidthRequest = 24, HeightRequest = 24 };

            _frame = new Frame
            {
                Padding = new Thickness(12, 8),
                Margin = new Thickness(5),
                HasShadow = false,
                CornerRadius = 4,
                Content = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { _indicator, _label } }
            };
            Content = _frame;
            UpdateLook();
        }

        public Color BoxColor
        {
            get => (Color)GetValue(BoxColorProperty);
            set => SetValue(BoxColorProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (_viewModel != null) _viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            _viewModel = BindingContext as MessageBoxViewModel;
            if (_viewModel != null) _viewModel.PropertyChanged += OnViewModelPropertyChanged;
            UpdateLook();
        }

        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MessageBoxViewModel.MessageType)) UpdateLook();
        }

        private void UpdateLook()
        {
            if (_frame == null) return;
            var type = _viewModel?.MessageType ?? MessageType.None;
            Color box, text;
            switch (type)
            {
                case MessageType.Warning:
                    box = Color.FromHex(AppConfig.BackOrange); text = Color.FromHex(AppConfig.TextOrangeDarker);
                    break;
                case MessageType.Danger:
                    box = Color.FromHex(AppConfig.BackRed); text = Color.FromHex(AppConfig.TextRed);
                    break;
                case MessageType.Success:
                    box = Color.FromHex(AppConfig.LightGreen); text = Color.FromHex("#2E7D32");
                    break;
                default:
                    box = Color.FromHex(AppConfig.BackBlue); text = Color.FromHex(AppConfig.TextBlue);
                    break;
            }

            _frame.BackgroundColor = BoxColor != Color.Default ? BoxColor : box;
            _label.TextColor = TextColor != Color.Default ? TextColor : text;
            _indicator.IsVisible = _indicator.IsRunning = type == MessageType.WorkInProgress;
            _indicator.Color = _label.TextColor;
        }
    }
}

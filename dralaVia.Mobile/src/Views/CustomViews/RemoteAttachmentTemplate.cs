using dralaVia.Mobile.ViewModels.RemoteFileViewModels;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A file of the server (its RemoteFileViewModel as BindingContext): its name; tapping it gets
    /// it onto the device (downloaded when missing); when IsDeleteButtonVisible, a button hands it
    /// to DeleteEvent.
    /// </summary>
    public class RemoteAttachmentTemplate : ContentView
    {
        public delegate void DeleteEventHandler(RemoteFileViewModel attachment);

        public static readonly BindableProperty IsDeleteButtonVisibleProperty = BindableProperty.Create(nameof(IsDeleteButtonVisible), typeof(bool), typeof(RemoteAttachmentTemplate), false,
            propertyChanged: (b, o, n) => ((RemoteAttachmentTemplate)b)._delete.IsVisible = (bool)n);

        private readonly AwesomeButton _delete;

        public event DeleteEventHandler DeleteEvent;

        public RemoteAttachmentTemplate()
        {
            var name = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, LineBreakMode = LineBreakMode.MiddleTruncation };
            name.SetBinding(Label.TextProperty, nameof(RemoteFileViewModel.Filename));
            var loading = new ActivityIndicator { WidthRequest = 20, HeightRequest = 20 };
            loading.SetBinding(ActivityIndicator.IsRunningProperty, nameof(RemoteFileViewModel.IsLoading));
            loading.SetBinding(IsVisibleProperty, nameof(RemoteFileViewModel.IsLoading));
            _delete = new AwesomeButton { Icon = AwesomeChar.FaTrashO, BackgroundColor = Color.Transparent, IsVisible = false, AutomationId = "Attachment_Delete" };
            _delete.Clicked += (s, e) =>
            {
                if (BindingContext is RemoteFileViewModel attachment) DeleteEvent?.Invoke(attachment);
            };

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0),
                Children = { new AwesomeLabel { Icon = AwesomeChar.FaPaperclip, VerticalOptions = LayoutOptions.Center }, name, loading, _delete }
            };
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) =>
            {
                if (BindingContext is RemoteFileViewModel file) await file.GetLocalPathOrDownload();
            };
            name.GestureRecognizers.Add(tap);
            Content = row;
        }

        public bool IsDeleteButtonVisible
        {
            get => (bool)GetValue(IsDeleteButtonVisibleProperty);
            set => SetValue(IsDeleteButtonVisibleProperty, value);
        }
    }
}

using System;
using System.Collections;
using System.Windows.Input;
using Autofac;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Interfaces;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A file about to be sent (its IUploadPieceJointe as BindingContext): its name and, when
    /// IsDeleteButtonVisible, a button that hands it to DeleteEvent.
    /// </summary>
    public class AttachmentTemplate : ContentView
    {
        public delegate void DeleteEventHandler(IUploadPieceJointe attachment);

        public static readonly BindableProperty IsDeleteButtonVisibleProperty = BindableProperty.Create(nameof(IsDeleteButtonVisible), typeof(bool), typeof(AttachmentTemplate), false,
            propertyChanged: (b, o, n) => ((AttachmentTemplate)b)._delete.IsVisible = (bool)n);

        private readonly AwesomeButton _delete;

        public event DeleteEventHandler DeleteEvent;

        public AttachmentTemplate()
        {
            var name = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand, LineBreakMode = LineBreakMode.MiddleTruncation };
            name.SetBinding(Label.TextProperty, nameof(IUploadPieceJointe.Filename));
            _delete = new AwesomeButton { Icon = AwesomeChar.FaTrashO, BackgroundColor = Color.Transparent, IsVisible = false, AutomationId = "Attachment_Delete" };
            _delete.Clicked += (s, e) =>
            {
                if (BindingContext is IUploadPieceJointe attachment) DeleteEvent?.Invoke(attachment);
            };
            Content = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0),
                Children = { new AwesomeLabel { Icon = AwesomeChar.FaPaperclip, VerticalOptions = LayoutOptions.Center }, name, _delete }
            };
        }

        public bool IsDeleteButtonVisible
        {
            get => (bool)GetValue(IsDeleteButtonVisibleProperty);
            set => SetValue(IsDeleteButtonVisibleProperty, value);
        }
    }

    /// <summary>
    /// The files joined to a message: "take a photo" and "join a file" buttons (through the
    /// device's IDeviceMedia) whose result goes to TakePhotoCommand / PickFileCommand, and the
    /// list of Attachments, each removable through DeleteCommand.
    /// </summary>
    public class AddingAttachmentView : ContentView
    {
        public static readonly BindableProperty AttachmentsProperty = BindableProperty.Create(nameof(Attachments), typeof(IEnumerable), typeof(AddingAttachmentView), null);
        public static readonly BindableProperty TakePhotoCommandProperty = BindableProperty.Create(nameof(TakePhotoCommand), typeof(ICommand), typeof(AddingAttachmentView), null);
        public static readonly BindableProperty PickFileCommandProperty = BindableProperty.Create(nameof(PickFileCommand), typeof(ICommand), typeof(AddingAttachmentView), null);
        public static readonly BindableProperty DeleteCommandProperty = BindableProperty.Create(nameof(DeleteCommand), typeof(ICommand), typeof(AddingAttachmentView), null);
        public static readonly BindableProperty IsDeleteButtonVisibleProperty = BindableProperty.Create(nameof(IsDeleteButtonVisible), typeof(bool), typeof(AddingAttachmentView), false);

        public AddingAttachmentView()
        {
            var takePhoto = new Button { Text = "Prendre une photo", AutomationId = "Attachment_TakePhoto" };
            takePhoto.Clicked += async (s, e) => { var media = Media(); if (media != null) Add(TakePhotoCommand, await media.TakePhoto()); };
            var pickFile = new Button { Text = "Joindre une pièce jointe", AutomationId = "Attachment_PickFile" };
            pickFile.Clicked += async (s, e) => { var media = Media(); if (media != null) Add(PickFileCommand, await media.PickFile()); };

            var list = new BindableStackLayout
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var template = new AttachmentTemplate();
                    template.SetBinding(AttachmentTemplate.IsDeleteButtonVisibleProperty, new Binding(nameof(IsDeleteButtonVisible), source: this));
                    template.DeleteEvent += attachment =>
                    {
                        if (DeleteCommand?.CanExecute(attachment) == true) DeleteCommand.Execute(attachment);
                    };
                    return template;
                })
            };
            list.SetBinding(BindableStackLayout.ItemsSourceProperty, new Binding(nameof(Attachments), source: this));

            Content = new StackLayout { Children = { takePhoto, pickFile, list } };
        }

        public IEnumerable Attachments { get => (IEnumerable)GetValue(AttachmentsProperty); set => SetValue(AttachmentsProperty, value); }

        public ICommand TakePhotoCommand { get => (ICommand)GetValue(TakePhotoCommandProperty); set => SetValue(TakePhotoCommandProperty, value); }

        public ICommand PickFileCommand { get => (ICommand)GetValue(PickFileCommandProperty); set => SetValue(PickFileCommandProperty, value); }

        public ICommand DeleteCommand { get => (ICommand)GetValue(DeleteCommandProperty); set => SetValue(DeleteCommandProperty, value); }

        public bool IsDeleteButtonVisible { get => (bool)GetValue(IsDeleteButtonVisibleProperty); set => SetValue(IsDeleteButtonVisibleProperty, value); }

        private static IDeviceMedia Media() => (Application.Current as App)?.ApplicationScope?.Resolve<IDeviceMedia>();

        private static void Add(ICommand command, IUploadPieceJointe attachment)
        {
            if (attachment == null || command == null || !command.CanExecute(attachment)) return;
            command.Execute(attachment);
        }
    }
}

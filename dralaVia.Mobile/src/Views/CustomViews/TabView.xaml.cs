/*
 * A tappable tab built on a Grid, with Text as a bindable caption and HasTop, TabColor and NoText
 * as plain fields whose setters push the value into child elements from the XAML. Each setter
 * returns early when the value is unchanged, so change notifications and child updates happen only
 * on real changes. Taps on the view are re-raised through Tapped, passing the gesture recognizer
 * as sender rather than this view.
 */
using System;
using dralaVia.Mobile.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabView : Grid
    {
        /// <summary>
        /// The tab's caption: binds one-way, so a formatted caption (StringFormat) is never written
        /// back into the value it shows.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string),
            typeof(TabView), null, BindingMode.OneWay);

        private bool _hasTop;
        private Color _tabColor;
        private bool _noText;
        private FormStep _linkedStep;

        public event EventHandler Tapped;
        public TabView()
        {
            InitializeComponent();
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set
            {
                // The comparison is ordinal, so a caption that differs only by letter case still
                // counts as a change and is stored.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                    return;

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public bool HasTop
        {
            get => _hasTop;
            set
            {
                if (_hasTop == value) return;
                _hasTop = value;
                OnPropertyChanged(nameof(HasTop));
                // TabElement is updated after the notification, so the child always ends up
                // holding the same value the property reports.
                TabElement.HasTop = value;
            }
        }

        public Color TabColor
        {
            get => _tabColor;
            set
            {
                if (_tabColor == value) return;
                _tabColor = value;
                OnPropertyChanged(nameof(TabColor));
                TabElement.TabColor = value;
            }
        }

        public bool NoText
        {
            get => _noText;
            set
            {
                if (_noText == value) return;
                _noText = value;
                OnPropertyChanged(nameof(NoText));
                // NoText only ever hides the label; setting it back to false leaves the label
                // hidden until something else shows it.
                if (value) TabLabel.IsVisible = false;
            }
        }

        public FormStep LinkedStep
        {
            get => _linkedStep;
            set
            {
                if (_linkedStep == value) return;
                _linkedStep = value;
                OnPropertyChanged(nameof(LinkedStep));
            }
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            Tapped?.Invoke(sender, e);
        }
    }
}

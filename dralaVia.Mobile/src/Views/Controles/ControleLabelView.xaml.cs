/*
 * Frame-based XAML control holding a bindable Text string that starts empty and binds two-way by
 * default.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.Controles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ControleLabelView : Frame
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ControleLabelView), defaultValue: string.Empty, defaultBindingMode: BindingMode.TwoWay);

        public string Text
        {
            set
            {
                // Ordinal comparison returns early when the text is unchanged, so setting "abc"
                // over "abc" stores nothing and raises no notification.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                // Raises PropertyChanged named "Text" through the caller member name.
                OnPropertyChanged();
            }
            get
            {
                return (string)GetValue(TextProperty);
            }
        }

        public ControleLabelView()
        {
            InitializeComponent();
        }
    }
}

using System;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// One choice of a group: the choices share SelectedKey (bound two-way) and each has its own
    /// Key; the choice whose Key equals SelectedKey shows as selected. Tapping a choice selects it
    /// and raises SelectionChanged.
    /// </summary>
    public abstract class RadioButtonBase : ContentView
    {
        public delegate void SelectionChangedHandler(object sender, string text, object key, bool isSelected);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(RadioButtonBase), null,
            propertyChanged: (b, o, n) => ((RadioButtonBase)b).UpdateLook());
        public static readonly BindableProperty KeyProperty = BindableProperty.Create(nameof(Key), typeof(object), typeof(RadioButtonBase), null,
            propertyChanged: (b, o, n) => ((RadioButtonBase)b).UpdateSelected());
        public static readonly BindableProperty SelectedKeyProperty = BindableProperty.Create(nameof(SelectedKey), typeof(object), typeof(RadioButtonBase), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadioButtonBase)b).UpdateSelected());
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(NamedSize), typeof(RadioButtonBase), NamedSize.Default,
            propertyChanged: (b, o, n) => ((RadioButtonBase)b).UpdateLook());

        public event SelectionChangedHandler SelectionChanged;

        protected RadioButtonBase()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (s, e) => OnTapped();
            GestureRecognizers.Add(tap);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public object Key
        {
            get => GetValue(KeyProperty);
            set => SetValue(KeyProperty, value);
        }

        public object SelectedKey
        {
            get => GetValue(SelectedKeyProperty);
            set => SetValue(SelectedKeyProperty, value);
        }

        public NamedSize FontSize
        {
            get => (NamedSize)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public bool IsSelected { get; private set; }

        /// <summary>
        /// Whether this choice is the selected one for the given SelectedKey.
        /// </summary>
        protected virtual bool ComputeIsSelected() => Key != null && Equals(Key, SelectedKey);

        /// <summary>
        /// The SelectedKey a tap leaves: this choice's Key.
        /// </summary>
        protected virtual object KeyAfterTap() => Key;

        private void OnTapped()
        {
            if (!IsEnabled) return;
            SelectedKey = KeyAfterTap();
            UpdateSelected();
            SelectionChanged?.Invoke(this, Text, Key, IsSelected);
        }

        protected void UpdateSelected()
        {
            IsSelected = ComputeIsSelected();
            UpdateLook();
        }

        /// <summary>
        /// Shows Text, FontSize and IsSelected.
        /// </summary>
        protected abstract void UpdateLook();

        protected static double Size(NamedSize size, Type element) => Device.GetNamedSize(size, element);
    }
}

using System;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// A check box and its text. With IsFlag, SelectedKey holds several flags (a [Flags] enum or
    /// int) and a tap sets or clears this element's Key flag in it; otherwise a tap selects Key, or
    /// for a yes/no key unticks it.
    /// </summary>
    public class SelectableElement : RadioButtonBase
    {
        public static readonly BindableProperty IsFlagProperty = BindableProperty.Create(nameof(IsFlag), typeof(bool), typeof(SelectableElement), false,
            propertyChanged: (b, o, n) => ((SelectableElement)b).UpdateSelected());

        /// <summary>
        /// A value SelectedKey may not take: a tap that would leave it so does nothing (with
        /// flags, the last flag can't be cleared).
        /// </summary>
        public static readonly BindableProperty ForbiddenKeyProperty = BindableProperty.Create(nameof(ForbiddenKey), typeof(object), typeof(SelectableElement), null);

        private readonly AwesomeLabel _box;
        private readonly Label _label;

        public SelectableElement()
        {
            _box = new AwesomeLabel { VerticalOptions = LayoutOptions.Center, TextColor = Color.FromHex(AppConfig.TextBlue) };
            _label = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.FillAndExpand };
            Content = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(0, 5), Children = { _box, _label } };
            UpdateLook();
        }

        public bool IsFlag
        {
            get => (bool)GetValue(IsFlagProperty);
            set => SetValue(IsFlagProperty, value);
        }

        public object ForbiddenKey
        {
            get => GetValue(ForbiddenKeyProperty);
            set => SetValue(ForbiddenKeyProperty, value);
        }

        protected override bool ComputeIsSelected()
        {
            if (!IsFlag) return Key is bool yes ? SelectedKey is bool selected && selected == yes : base.ComputeIsSelected();
            var flag = ToNumber(Key);
            return flag != 0 && (ToNumber(SelectedKey) & flag) == flag;
        }

        protected override object KeyAfterTap()
        {
            if (!IsFlag)
            {
                // A ticked yes/no box unticks to the other answer.
                if (IsSelected && Key is bool yes) return !yes;
                return Key;
            }

            var flags = ToNumber(SelectedKey) ^ ToNumber(Key);
            if (ForbiddenKey != null && flags == ToNumber(ForbiddenKey)) return SelectedKey;
            var type = SelectedKey?.GetType() ?? Key?.GetType();
            if (type != null && type.IsEnum) return Enum.ToObject(type, flags);
            return type == null ? (object)flags : Convert.ChangeType(flags, type);
        }

        protected override void UpdateLook()
        {
            if (_label == null) return;
            _label.Text = Text;
            _box.Icon = IsSelected ? AwesomeChar.FaCheckSquareO : AwesomeChar.FaSquareO;
            if (FontSize != NamedSize.Default) _label.FontSize = Size(FontSize, typeof(Label));
        }

        private static long ToNumber(object value)
        {
            if (value == null) return 0;
            return Convert.ToInt64(value);
        }
    }
}

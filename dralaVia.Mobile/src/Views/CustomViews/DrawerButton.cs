using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    /// <summary>
    /// Which of a panel's buttons GetEntries gives: all, the checked or the unchecked ones.
    /// </summary>
    public enum CheckBoxOptions
    {
        All,
        True,
        False
    }

    /// <summary>
    /// A button of a form's panel that can be checked (a chosen option).
    /// </summary>
    public class DrawerButton : ContentView
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(DrawerButton), false);

        public bool IsChecked
        {
            get => (bool)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }
    }

    public static class DrawerButtonExtensions
    {
        /// <summary>
        /// The drawer buttons inside the element, at any depth, filtered by their checked state.
        /// </summary>
        public static IEnumerable<DrawerButton> GetEntries(this Element element, CheckBoxOptions options)
        {
            var buttons = Descendants(element).OfType<DrawerButton>();
            switch (options)
            {
                case CheckBoxOptions.True: return buttons.Where(b => b.IsChecked).ToList();
                case CheckBoxOptions.False: return buttons.Where(b => !b.IsChecked).ToList();
                default: return buttons.ToList();
            }
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in element.LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Descendants(child)) yield return descendant;
            }
        }
    }
}

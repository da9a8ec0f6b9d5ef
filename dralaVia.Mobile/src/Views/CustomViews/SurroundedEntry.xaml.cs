/*
 * A text-entry variant of SurroundedElement: the constructor hands the base class its two layout
 * containers, and each edit toggles the title label, raises ValueChanged, then awaits the
 * inherited TextChanged routine. The spell-check, focus and token-limit overrides all act on the
 * inner Entry.
 */
using System;
using belvaRix.Contracts;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.Services;
using dralaVia.Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.CustomViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SurroundedEntry : SurroundedElement
    {
        public delegate void EventHandler(object sender);

        public event EventHandler ValueChanged;
        public SurroundedEntry()
        {
            InitializeComponent();
            // Assigned only after InitializeComponent, because Stk and TokensStk are created by it
            // and are null before.
            StackLayout = Stk;
            TokensStackLayout = TokensStk;
        }

        private async void TextEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The title shows only while the entry holds text; both null and empty text hide it.
            TitleLabel.IsVisible = !string.IsNullOrEmpty(Entry.Text);

            ValueChanged?.Invoke(sender);
            await TextChanged();
        }

        protected override void SetSpellCheck(bool val)
        {
            Entry.IsSpellCheckEnabled = val;
        }

        public override void FocusElement()
        {
            UnfocusCancellationToken?.Cancel();
            Entry.Focus();
        }

        public void UnfocusElement()
        {
            Entry.Unfocus();
        }


        public override void TokenLimitChange(bool isAtLimit)
        {
            base.TokenLimitChange(isAtLimit);

            // Once the token limit is reached the Entry is hidden, so nothing more can be typed
            // until the limit lifts.
            Entry.IsVisible = !isAtLimit;
        }
    }
}

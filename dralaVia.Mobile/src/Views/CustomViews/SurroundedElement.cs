/*
 * A base Xamarin.Forms content view for a text entry that shows a filtered suggestion list under
 * it and, when Tokenize is on, turns tapped suggestions into removable token views. Text changes
 * go through TextChanged, which sets the validation message, replaces the shared
 * UnfocusCancellationToken and, after a 500 ms debounce, calls PerformAutocomplete to refill
 * _filteredChoices from Choices. A tapped suggestion either becomes Text or is added to
 * SelectedChoices, whose CollectionChanged handler then adds a token to TokensStackLayout. Derived
 * classes must assign StackLayout and TokensStackLayout, route their entry's focus events to the
 * protected handlers, and implement SetSpellCheck and FocusElement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using dralaVia.Mobile.Helpers;
using Xamarin.Forms;


namespace dralaVia.Mobile.Views.CustomViews
{
    public abstract class SurroundedElement : ContentView
    {
        /// <summary>
        /// The one collection bound as the suggestion list's ItemsSource; PerformAutocomplete
        /// clears and refills it in place, so the binding always points at this same instance.
        /// </summary>
        private readonly ObservableCollection<object> _filteredChoices = new ObservableCollection<object>();
        /// <summary>
        /// Shared by the debounce and the delayed close on unfocus: each text change or unfocus
        /// cancels the current source and swaps in a new one, so only the most recent pending delay
        /// can finish.
        /// </summary>
        protected CancellationTokenSource UnfocusCancellationToken = new CancellationTokenSource();
        /// <summary>
        /// Null whenever no suggestion list is shown; PerformAutocomplete and CloseAutocomplete use
        /// null as the closed state.
        /// </summary>
        private AutoCompleteView _autoCompleteView;
        private bool _enableSpellCheck;
        /// <summary>
        /// Read only when the suggestion list is built, so a later change does not reach a list
        /// that is already open.
        /// </summary>
        private bool canUpdate;
        private bool autoCompleteOnEmptyString;
        private string _searchMemberPath;
        /// <summary>
        /// Zero means no limit, because both limit checks skip when TokenLimit is 0.
        /// </summary>
        private int tokenLimit;
        /// <summary>
        /// Host for the suggestion list. Closing the list clears every child, so nothing else
        /// should be placed in it.
        /// </summary>
        protected StackLayout StackLayout;

        /// <summary>
        /// Holds one token view per selected choice; a Reset of SelectedChoices empties it.
        /// </summary>
        protected Layout<View> TokensStackLayout;

        public static readonly BindableProperty TokenizeProperty = BindableProperty.Create(nameof(Tokenize), typeof(bool), typeof(SurroundedElement), default(bool), BindingMode.OneWay);
        /// <summary>
        /// The change callback moves the CollectionChanged subscription from the old list to the
        /// new one.
        /// </summary>
        public static readonly BindableProperty SelectedChoicesProperty = BindableProperty.Create(nameof(SelectedChoices), typeof(IList), typeof(SurroundedElement), default(IList), BindingMode.TwoWay, propertyChanged: SelectedChoicesPropertyChanged);
        public static readonly BindableProperty TokensProperty = BindableProperty.Create(nameof(Tokens), typeof(List<object>), typeof(SurroundedElement), default(List<object>), BindingMode.TwoWay);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(SurroundedElement), default(string), BindingMode.OneWay);
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SurroundedElement), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(SurroundedElement), Keyboard.Default, BindingMode.OneWay);
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(SurroundedElement), int.MaxValue, BindingMode.OneWay);
        /// <summary>
        /// Maximum passed to the suggestion list when it is built; defaults to 8.
        /// </summary>
        public static readonly BindableProperty SuggestionLengthProperty = BindableProperty.Create(nameof(SuggestionLength), typeof(int), typeof(SurroundedElement), 8, BindingMode.OneWay);
        /// <summary>
        /// Each new Validation value goes straight to ValidationHelper.CallErrorManager as the
        /// error text.
        /// </summary>
        public static readonly BindableProperty ValidationProperty = BindableProperty.Create(nameof(Validation), typeof(string), typeof(SurroundedElement), default(string), BindingMode.OneWay, propertyChanged: (b, o, n) => ValidationHelper.CallErrorManager(b, (string)n));
        public static readonly BindableProperty RequiredMsgProperty = BindableProperty.Create(nameof(RequiredMsg), typeof(string), typeof(SurroundedElement), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty RequiredNeededProperty = BindableProperty.Create(nameof(RequiredNeeded), typeof(string), typeof(SurroundedElement), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty ExactLengthMsgProperty = BindableProperty.Create(nameof(ExactLengthMsg), typeof(string), typeof(SurroundedElement), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty ExactLengthProperty = BindableProperty.Create(nameof(ExactLength), typeof(string), typeof(SurroundedElement), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty ExactLengthNeededProperty = BindableProperty.Create(nameof(ExactLengthNeeded), typeof(string), typeof(SurroundedElement), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty RegExFormatMsgProperty = BindableProperty.Create(nameof(RegExFormatMsg), typeof(string), typeof(SurroundedElement), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty RegExFormatProperty = BindableProperty.Create(nameof(RegExFormat), typeof(string), typeof(SurroundedElement), default(string), BindingMode.TwoWay);
        public static readonly BindableProperty RegExFormatNeededProperty = BindableProperty.Create(nameof(RegExFormatNeeded), typeof(string), typeof(SurroundedElement), default(string), BindingMode.TwoWay);
        /// <summary>
        /// With SearchMemberPath blank, the items are cast to string during filtering, so Choices
        /// must then hold strings or enumeration throws InvalidCastException.
        /// </summary>
        public static readonly BindableProperty ChoicesProperty = BindableProperty.Create(nameof(Choices), typeof(ICollection), typeof(SurroundedElement), default(ICollection), BindingMode.OneWay);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SurroundedElement), null, BindingMode.OneWay);


        protected SurroundedElement()
        {
            Padding = 0;
            Margin = 5;
        }


        /// <summary>
        /// Selects token mode. When it is on, a tapped suggestion is added to SelectedChoices; when
        /// it is off, the suggestion replaces Text.
        /// </summary>
        public bool Tokenize
        {
            get => (bool)GetValue(TokenizeProperty);
            set
            {
                if (Tokenize == value) return;
                SetValue(TokenizeProperty, value);
                OnPropertyChanged(nameof(Tokenize));
            }
        }

        /// <summary>
        /// Only lists that implement INotifyCollectionChanged drive tokens. Items already in a
        /// newly assigned list get no tokens; only items added later do.
        /// </summary>
        private static void SelectedChoicesPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            var values = bindable as SurroundedElement;
            if (values == null) return;

            if (oldvalue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= values.SelectedChoicesOnCollectionChanged;

            if (newvalue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += values.SelectedChoicesOnCollectionChanged;
        }
        /// <summary>
        /// Only Reset and Add are handled. Tokens removed by a click are deleted in BtnTokenClick,
        /// and Remove, Replace and Move events are ignored here.
        /// </summary>
        private void SelectedChoicesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                TokensStackLayout.Children.Clear();

                // After a Reset no tokens remain, so the control reports that it is below any
                // limit.
                TokenLimitChange(false);
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // One token per new item; a single Add event carrying two items creates two
                // tokens.
                foreach (var item in e.NewItems)
                {
                    AddToken(item);
                }
            }
        }

        /// <summary>
        /// Must be non-null in token mode, because the tap and token-click handlers call Contains,
        /// Add and Remove on it directly.
        /// </summary>
        public IList SelectedChoices
        {
            get => (IList)GetValue(SelectedChoicesProperty);
            set
            {
                if (Equals(SelectedChoices, value)) return;
                SetValue(SelectedChoicesProperty, value);
                OnPropertyChanged(nameof(SelectedChoices));
            }
        }
        public List<object> Tokens
        {
            get => GetValue(TokensProperty) as List<object>;
            set
            {
                if (Equals(Tokens, value)) return;
                SetValue(TokensProperty, value);
                OnPropertyChanged(nameof(Tokens));
            }
        }
        public string Placeholder
        {
            // The interpolation turns a null value into an empty string, so this getter never
            // returns null.
            get => $"{GetValue(PlaceholderProperty)}";
            set
            {
                if (string.Equals(Placeholder, value, StringComparison.Ordinal)) return;
                SetValue(PlaceholderProperty, value);
                OnPropertyChanged(nameof(Placeholder));
            }
        }
        public string Text
        {
            // Never null for the same reason, which is why Text.Length is read without a null
            // check and why Text = null in AddToken reads back as an empty string.
            get => $"{GetValue(TextProperty)}";
            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal)) return;
                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }
        public Keyboard Keyboard
        {
            get => GetValue(KeyboardProperty) as Keyboard;
            set
            {
                if (Equals(Keyboard, value)) return;
                SetValue(KeyboardProperty, value);
                OnPropertyChanged(nameof(Keyboard));
            }
        }
        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set
            {
                if (MaxLength == value) return;
                SetValue(MaxLengthProperty, value);
                OnPropertyChanged(nameof(MaxLength));
            }
        }
        public int SuggestionLength
        {
            get => (int)GetValue(SuggestionLengthProperty);
            set
            {
                if (SuggestionLength == value) return;
                SetValue(SuggestionLengthProperty, value);
                OnPropertyChanged(nameof(SuggestionLength));
            }
        }
        public string Validation
        {
            get => $"{GetValue(ValidationProperty)}";
            set
            {
                if (string.Equals(Validation, value, StringComparison.Ordinal)) return;
                SetValue(ValidationProperty, value);
                OnPropertyChanged(nameof(Validation));
            }
        }
        public string RequiredMsg
        {
            get => $"{GetValue(RequiredMsgProperty)}";
            set
            {
                if (string.Equals(RequiredMsg, value, StringComparison.Ordinal)) return;
                SetValue(RequiredMsgProperty, value);
                OnPropertyChanged(nameof(RequiredMsg));
            }
        }
        public string RequiredNeeded
        {
            get => $"{GetValue(RequiredNeededProperty)}";
            set
            {
                if (string.Equals(RequiredNeeded, value, StringComparison.Ordinal)) return;
                SetValue(RequiredNeededProperty, value);
                OnPropertyChanged(nameof(RequiredNeeded));
            }
        }
        public string ExactLengthMsg
        {
            get => $"{GetValue(ExactLengthMsgProperty)}";
            set
            {
                if (string.Equals(ExactLengthMsg, value, StringComparison.Ordinal)) return;
                SetValue(ExactLengthMsgProperty, value);
                OnPropertyChanged(nameof(ExactLengthMsg));
            }
        }
        public string ExactLength
        {
            get => $"{GetValue(ExactLengthProperty)}";
            set
            {
                if (string.Equals(ExactLength, value, StringComparison.Ordinal)) return;
                SetValue(ExactLengthProperty, value);
                OnPropertyChanged(nameof(ExactLength));
            }
        }
        public string ExactLengthNeeded
        {
            get => $"{GetValue(ExactLengthNeededProperty)}";
            set
            {
                if (string.Equals(ExactLengthNeeded, value, StringComparison.Ordinal)) return;
                SetValue(ExactLengthNeededProperty, value);
                OnPropertyChanged(nameof(ExactLengthNeeded));
            }
        }
        public string RegExFormatMsg
        {
            get => $"{GetValue(RegExFormatMsgProperty)}";
            set
            {
                if (string.Equals(RegExFormatMsg, value, StringComparison.Ordinal)) return;
                SetValue(RegExFormatMsgProperty, value);
                OnPropertyChanged(nameof(RegExFormatMsg));
            }
        }
        public string RegExFormat
        {
            get => $"{GetValue(RegExFormatProperty)}";
            set
            {
                if (string.Equals(RegExFormat, value, StringComparison.Ordinal)) return;
                SetValue(RegExFormatProperty, value);
                OnPropertyChanged(nameof(RegExFormat));
            }
        }
        public string RegExFormatNeeded
        {
            get => $"{GetValue(RegExFormatNeededProperty)}";
            set
            {
                if (string.Equals(RegExFormatNeeded, value, StringComparison.Ordinal)) return;
                SetValue(RegExFormatNeededProperty, value);
                OnPropertyChanged(nameof(RegExFormatNeeded));
            }
        }
        public ICollection Choices
        {
            get => GetValue(ChoicesProperty) as ICollection;
            set
            {
                if (Equals(Choices, value)) return;
                SetValue(ChoicesProperty, value);
                OnPropertyChanged(nameof(Choices));
            }
        }
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set
            {
                if (Equals(ItemTemplate, value)) return;
                SetValue(ItemTemplateProperty, value);
                OnPropertyChanged(nameof(ItemTemplate));
            }
        }
        /// <summary>
        /// Not bindable. SetSpellCheck receives the new value before the field is updated, so the
        /// derived class must act on its parameter rather than on this property.
        /// </summary>
        public bool EnableSpellCheck
        {
            get => _enableSpellCheck;
            set
            {
                if (_enableSpellCheck == value) return;
                SetSpellCheck(value);
                _enableSpellCheck = value;
                OnPropertyChanged(nameof(EnableSpellCheck));
            }
        }
        public bool CanUpdate { get => canUpdate; set { if (value != canUpdate) { canUpdate = value; OnPropertyChanged(nameof(CanUpdate)); } } }
        public bool AutoCompleteOnEmptyString { get => autoCompleteOnEmptyString; set { if (value != autoCompleteOnEmptyString) { autoCompleteOnEmptyString = value; OnPropertyChanged(nameof(AutoCompleteOnEmptyString)); } } }
        /// <summary>
        /// Name of a public property, read by reflection on each item, that supplies the text used
        /// for filtering, for a tapped item in text mode and for token labels.
        /// </summary>
        public string SearchMemberPath { get => _searchMemberPath; set { if (!string.Equals(_searchMemberPath, value, StringComparison.Ordinal)) { _searchMemberPath = value; OnPropertyChanged(nameof(SearchMemberPath)); } } }
        public int TokenLimit { get => tokenLimit; set { if (value != tokenLimit) { tokenLimit = value; OnPropertyChanged(nameof(TokenLimit)); } } }


        /// <summary>
        /// Raised from the suggestion list's Update event, with this control as sender.
        /// </summary>
        public event EventHandler Update;
        /// <summary>
        /// Raised after the control's own tap handling, with the tapped element as sender.
        /// </summary>
        public event EventHandler OnItemTapped;
        public event EventHandler EntryFocused;
        public event EventHandler EntryUnfocused;


        /// <summary>
        /// Called with true when an add brings the count to the limit, and with false after any
        /// removal below the limit or after a Reset; the base does nothing.
        /// </summary>
        public virtual void TokenLimitChange(bool isAtLimit)
        {
            
        }

        /// <summary>
        /// Filters Choices against Text, keeping items that contain Text ignoring case but are not
        /// equal to it. With Text "an" and choices "Anna", "an" and "Dan", the result is "Anna" and
        /// "Dan". Blank or whitespace Text keeps every choice.
        /// </summary>
        protected void PerformAutocomplete()
        {
            // Assumes Choices is non-null; every caller checks this first.
            var options = Choices.Cast<object>();

            if (!string.IsNullOrWhiteSpace(Text))
            {
                if (string.IsNullOrWhiteSpace(SearchMemberPath))
                {
                    options = Choices.Cast<string>().Where(a => a != null && a.IndexOf(Text, StringComparison.InvariantCultureIgnoreCase) >= 0 && !a.Equals(Text, StringComparison.InvariantCultureIgnoreCase)).ToList();
                }
                else
                {
                    // The property is looked up on each item's runtime type; items that lack it or
                    // whose value is null are dropped.
                    options = Choices?.Cast<object>().Where(a => a.GetType().GetProperty(SearchMemberPath)?.GetValue(a)?.ToString() is string prop && prop?.IndexOf(Text, StringComparison.InvariantCultureIgnoreCase) >= 0 && !prop.Equals(Text, StringComparison.InvariantCultureIgnoreCase)).ToList();
                }
            }

            // The filtered results are Lists rather than arrays, so this copies them into an
            // array; the query is run once.
            var optionsArr = options as object[] ?? options.ToArray();

            // An empty match closes any open list rather than showing an empty one.
            if (!optionsArr.Any())
            {
                CloseAutocomplete();
                return;
            }

            // Built lazily on the first non-empty result, then reused until a tap or a close sets
            // it back to null.
            if (_autoCompleteView == null)
            {
                BuildAutoCompleteListView();
            }


            // Changes are made in place; the ObservableCollection notifications update the bound
            // list.
            _filteredChoices.Clear();

            foreach (var item in optionsArr)
            {
                _filteredChoices.Add(item);
            }
        }

        private void BuildAutoCompleteListView()
        {
            // CanUpdate and SuggestionLength are captured here once, at build time.
            _autoCompleteView = new AutoCompleteView(CanUpdate, true, SuggestionLength);

            // Binds to the template object itself through the "." path. It is set only if
            // ItemTemplate is non-null when the list is built.
            if (ItemTemplate != null)
                _autoCompleteView.SetBinding(AutoCompleteView.ItemTemplateProperty, new Binding(".", source: ItemTemplate));

            _autoCompleteView.SetBinding(AutoCompleteView.ItemsSourceProperty, new Binding(".", source: _filteredChoices));
            _autoCompleteView.Update += (s, e) => Update?.Invoke(this, e);
            // Handlers run in the order they are added, so selection and teardown finish before
            // OnItemTapped subscribers run.
            _autoCompleteView.ItemTapped += AutoCompleteViewOnItemTapped;
            _autoCompleteView.ItemTapped += (s, e) => OnItemTapped?.Invoke(s, e);
            StackLayout.Children.Add(_autoCompleteView);
        }

        /// <summary>
        /// Blank text always reports RequiredMsg. Non-blank text clears the error in text mode
        /// only; in token mode the error is cleared when a suggestion is tapped.
        /// </summary>
        protected async Task TextChanged()
        {
            if (string.IsNullOrWhiteSpace(Text))
            {
                ValidationHelper.CallErrorManager(this, RequiredMsg);
            }
            else if (!Tokenize)
            {
                ValidationHelper.CallErrorManager(this, string.Empty);
            }

            // Cancelling, then swapping in a fresh source, debounces typing: if "a" then "ab"
            // arrive within 500 ms, the first delay is cancelled and only "ab" is filtered.
            UnfocusCancellationToken?.Cancel();
            Interlocked.Exchange(ref UnfocusCancellationToken, new CancellationTokenSource());
            // Whitespace-only text has a non-zero length, so it passes this check and later shows
            // every choice.
            if (Choices == null || Choices.Count == 0 || (Text.Length == 0 && !AutoCompleteOnEmptyString))
            {
                CloseAutocomplete();
                return;
            }

            await DelayAutocomplete();
        }
        /// <summary>
        /// Reads the token from the source installed just before the call. A cancelled delay throws
        /// TaskCanceledException, which is swallowed so a superseded call ends silently.
        /// </summary>
        private async Task DelayAutocomplete()
        {
            try
            {
                // An unfocus within these 500 ms also cancels the delay, so no list opens after
                // the entry is left.
                await Task.Delay(TimeSpan.FromMilliseconds(500), UnfocusCancellationToken.Token);
                PerformAutocomplete();
            }
            catch (TaskCanceledException)
            {
            }
        }
        private void AutoCompleteViewOnItemTapped(object sender, EventArgs e)
        {
            // The tapped element's BindingContext is the chosen item from _filteredChoices.
            var context = ((VisualElement)sender).BindingContext;

            var item = context.ToString();

            if (!string.IsNullOrWhiteSpace(SearchMemberPath))
            {
                // A missing property or null value yields an empty string.
                item = context.GetType().GetProperty(SearchMemberPath)?.GetValue(context)?.ToString() ?? string.Empty;
            }

            if (Tokenize)
            {
                // Duplicates are ignored, using the list's own Contains equality.
                if (!SelectedChoices.Contains(context))
                {
                    // On an observable list this raises Add, which runs AddToken; that creates the
                    // token and clears Text.
                    SelectedChoices.Add(context);
                }
            }
            else
            {
                Text = item;
            }

            ValidationHelper.CallErrorManager(this, string.Empty);
            // The tap always tears the list down, even in token mode where more choices may
            // follow.
            StackLayout.Children.Clear();
            _autoCompleteView = null;
        }

        /// <summary>
        /// Creates a token view bound to the item. With no SearchMemberPath the empty Binding shows
        /// the item itself; otherwise the named property is shown.
        /// </summary>
        private void AddToken(object context)
        {
            var token = new TokenTemplate { BindingContext = context };

            token.Clicked += BtnTokenClick;

            var binding = new Binding();
            if (!string.IsNullOrWhiteSpace(SearchMemberPath))
            {
                binding = new Binding(SearchMemberPath);
            }
            token.SetBinding(TokenTemplate.TextProperty, binding);

            TokensStackLayout.Children.Add(token);

            // Clears the typed filter text once a token is added.
            Text = null;

            // With TokenLimit 3, the third add makes the count 3, 3 >= 3, so
            // TokenLimitChange(true) is called.
            if (TokenLimit != 0 && SelectedChoices.Count >= TokenLimit)
            {
                TokenLimitChange(true);
            }
        }

        /// <summary>
        /// The sender is the clicked token. Its Remove event is ignored by the collection handler,
        /// so the view is removed here directly.
        /// </summary>
        private void BtnTokenClick(object sender, EventArgs e)
        {
            if (sender is View element)
            {
                SelectedChoices.Remove(element.BindingContext);
                TokensStackLayout.Children.Remove(element);

                // With limit 3, dropping from 3 to 2 calls TokenLimitChange(false); so does every
                // later removal while the count stays below the limit.
                if (TokenLimit != 0 && SelectedChoices.Count < TokenLimit)
                {
                    TokenLimitChange(false);
                }

                // Removing the last token reports the required message again.
                if (SelectedChoices.Count == 0)
                {
                    ValidationHelper.CallErrorManager(this, RequiredMsg);
                }
            }
        }

        /// <summary>
        /// Does nothing when no list is open; otherwise removes every child of StackLayout.
        /// </summary>
        private void CloseAutocomplete()
        {
            if (_autoCompleteView == null) return;

            StackLayout.Children.Clear();
            _autoCompleteView = null;
        }

        #region Base Manipulation
        /// <summary>
        /// Schedules the list to close one second after focus leaves. A focus or text change within
        /// that second cancels the delay, and OnlyOnRanToCompletion then skips the close.
        /// </summary>
        protected virtual void TextEntry_Unfocused(object sender, FocusEventArgs e)
        {
            EntryUnfocused?.Invoke(sender, e);

            UnfocusCancellationToken?.Cancel();
            Interlocked.Exchange(ref UnfocusCancellationToken, new CancellationTokenSource());
            // The continuation runs on the captured synchronization context because it changes
            // layout children.
            Task.Delay(TimeSpan.FromMilliseconds(1000), UnfocusCancellationToken.Token).ContinueWith(a => CloseAutocomplete(), CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());

        }

        /// <summary>
        /// Uses the same gate as TextChanged, but filters at once with no debounce. It cancels a
        /// pending close or debounce without swapping in a new source; the next text change or
        /// unfocus installs one.
        /// </summary>
        protected virtual void TextEntry_Focused(object sender, FocusEventArgs e)
        {
            EntryFocused?.Invoke(sender, e);

            if (Choices == null || Choices.Count <= 0 || (Text.Length <= 0 && !AutoCompleteOnEmptyString)) return;

            UnfocusCancellationToken?.Cancel();

            PerformAutocomplete();

        }

        /// <summary>
        /// Receives the value that EnableSpellCheck is about to store.
        /// </summary>
        protected abstract void SetSpellCheck(bool val);

        public abstract void FocusElement();
        #endregion

    }
}

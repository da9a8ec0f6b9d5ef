// Stand-in for Xamarin.Forms.Platform.Android's Platform (the part that is not drawing): it shows the
// Application's MainPage and the modal pages pushed over it, marks the shown elements platform-enabled (so
// pages can display alerts) and sends the pages' Appearing / Disappearing when they come on or leave the
// screen: MainPage changes, modal push and pop, NavigationPage push and pop (a pop finishing on a later turn
// of the main loop), tab changes. A map shown gets
// its renderer (the one the app exports for its type), laid out over the screen on the next turn of the
// main loop; the other views are not drawn here and get none.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Android
{
    sealed class PlatformNavigation : INavigation
    {
        readonly Application _application;
        readonly global::Android.Content.Context _context;
        readonly List<Page> _modals = new List<Page>();
        readonly ConditionalWeakTable<Element, object> _hooked = new ConditionalWeakTable<Element, object>();
        Page _shown;

        public PlatformNavigation(Application application, global::Android.Content.Context context)
        {
            _application = application;
            _context = context;
            application.NavigationProxy.Inner = this;
            application.PropertyChanged += OnApplicationPropertyChanged;
            application.DescendantAdded += OnDescendantAdded;
        }

        Page Top => _modals.Count > 0 ? _modals[_modals.Count - 1] : _application.MainPage;

        /// <summary>The activity's content is on screen: the top page appears.</summary>
        public void Show() => SwitchTo(Top);

        /// <summary>The activity is gone: its pages leave the screen.</summary>
        public void Detach()
        {
            _shown?.SendDisappearing();
            _shown = null;
            _application.PropertyChanged -= OnApplicationPropertyChanged;
            _application.DescendantAdded -= OnDescendantAdded;
            if (_application.NavigationProxy.Inner == this)
                _application.NavigationProxy.Inner = null;
        }

        void SwitchTo(Page page)
        {
            Enable(page);
            if (page == _shown)
                return;
            _shown?.SendDisappearing();
            _shown = page;
            page?.SendAppearing();
        }

        void OnApplicationPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage) && _shown != null && _modals.Count == 0)
                SwitchTo(_application.MainPage);
        }

        void OnDescendantAdded(object sender, ElementEventArgs e) => Enable(e.Element);

        /// <summary>Marks the element and its children as rendered, and follows its page changes.</summary>
        void Enable(Element element)
        {
            if (element == null)
                return;
            if (element is VisualElement visual)
                visual.IsPlatformEnabled = true;
            if (!_hooked.TryGetValue(element, out _))
            {
                _hooked.Add(element, null);
                switch (element)
                {
                    case NavigationPage nav:
                        nav.Pushed += (s, e) =>
                        {
                            Enable(e.Page);
                            var stack = nav.Navigation.NavigationStack;
                            if (IsShown(nav) && stack.Count > 1)
                            {
                                stack[stack.Count - 2].SendDisappearing();
                                e.Page.SendAppearing();
                            }
                        };
                        // The pop's task completes on a later turn of the main loop, as a device's after its transition.
                        ((INavigationPageController)nav).PopRequested += (s, e) => e.Task = Later();
                        nav.Popped += (s, e) => Replace(nav, e.Page);
                        nav.PoppedToRoot += (s, e) => Replace(nav, ((PoppedToRootEventArgs)e).PoppedPages.ToArray());
                        break;
                    case TabbedPage tabs:
                        tabs.CurrentPageChanged += (s, e) =>
                        {
                            foreach (var child in tabs.Children.Where(c => c != tabs.CurrentPage))
                                child.SendDisappearing();
                            if (IsShown(tabs))
                                tabs.CurrentPage?.SendAppearing();
                        };
                        break;
                    case Maps.Map map:
                        var renderer = Platform.CreateRendererWithContext(map, _context);
                        Platform.SetRenderer(map, renderer);
                        var metrics = renderer.View.Resources.DisplayMetrics;
                        global::Android.OS.Looper.MainLooper.Post(() => renderer.View.Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels));
                        break;
                }
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToArray())
                Enable(child);
        }

        static Task<bool> Later()
        {
            var done = new TaskCompletionSource<bool>();
            global::Android.OS.Looper.MainLooper.Post(() => done.SetResult(true));
            return done.Task;
        }

        void Replace(NavigationPage nav, params Page[] removed)
        {
            foreach (var page in removed)
                page.SendDisappearing();
            if (IsShown(nav))
                nav.CurrentPage?.SendAppearing();
        }

        /// <summary>Whether the page is part of what the screen shows now.</summary>
        bool IsShown(Page page)
        {
            Element element = page;
            while (element.Parent is Page parent && element != _shown)
            {
                if (parent is NavigationPage nav && nav.CurrentPage != element)
                    return false;
                if (parent is TabbedPage tabs && tabs.CurrentPage != element)
                    return false;
                element = parent;
            }
            return element == _shown;
        }

        /// <summary>Back goes to the top page; a modal page that does not handle it is closed.</summary>
        public bool HandleBackPressed()
        {
            if (Top?.SendBackButtonPressed() == true)
                return true;
            if (_modals.Count == 0)
                return false;
            _application.NavigationProxy.PopModalAsync();
            return true;
        }

        public IReadOnlyList<Page> ModalStack => _modals;

        public IReadOnlyList<Page> NavigationStack => Array.Empty<Page>();

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);

        public Task PushModalAsync(Page page, bool animated)
        {
            _modals.Add(page);
            SwitchTo(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task<Page> PopModalAsync(bool animated)
        {
            if (_modals.Count == 0)
                throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            var page = _modals[_modals.Count - 1];
            _modals.RemoveAt(_modals.Count - 1);
            SwitchTo(Top);
            return Task.FromResult(page);
        }

        public void InsertPageBefore(Page page, Page before) => throw NotSupported();
        public Task<Page> PopAsync() => throw NotSupported();
        public Task<Page> PopAsync(bool animated) => throw NotSupported();
        public Task PopToRootAsync() => throw NotSupported();
        public Task PopToRootAsync(bool animated) => throw NotSupported();
        public Task PushAsync(Page page) => throw NotSupported();
        public Task PushAsync(Page page, bool animated) => throw NotSupported();
        public void RemovePage(Page page) => throw NotSupported();

        static Exception NotSupported() =>
            new InvalidOperationException("PushAsync is not supported globally on Android, please use a NavigationPage.");
    }
}

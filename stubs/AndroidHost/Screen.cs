// Part of the host (stubs/AndroidHost), standing in for the phone's screen and touch: it prints what the
// app shows on top (the Forms page with its map's markers, the open alert, toasts, other apps started, a
// file asked for, or the device's browser) as text, numbering what can be touched, and performs typed
// commands on it, including the phone's file chooser and network switch. Program.cs (the console) and the
// tests drive it. It walks the Forms visual tree by reflection over the Forms types, so it knows no page of the app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;
using Toast = Android.Widget.Toast;

namespace dralaVia.AndroidHost
{
    /// <summary>A command the screen can't carry out (unknown, no such handle, nothing to answer).</summary>
    public sealed class ScreenException : Exception
    {
        public ScreenException(string message) : base(message) { }
    }

    public sealed class Screen
    {
        public const string Help =
            "tap <n|text>        tap a button, row, tab, toolbar item, anything numbered (an entry or editor: focus it)\n" +
            "type <n> <text>     type into an entry, editor or the browser's field\n" +
            "pick <n> <item>     choose an item of a picker\n" +
            "select <n|text>     select a list row\n" +
            "marker <n>          tap marker n of the map\n" +
            "drag <n> <lat> <lng> drag marker n of the map to that position (a marker the app made movable)\n" +
            "file <path>         choose the file the app asks for (a path in the phone's storage, or a full path)\n" +
            "network off|on      switch the phone's network off, or on (Wi-Fi)\n" +
            "back                the Back key (closes the browser: sign-in cancelled; a file asked for: none chosen)\n" +
            "alert yes|no|<btn>  answer the open alert, action sheet or prompt\n" +
            "link <url|?query>   open an app link (belvarix://...?numeroAffaire=...)\n" +
            "refresh             pull the list down to refresh\n" +
            "wait <text>         wait until the screen shows the text\n" +
            "quit";

        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(300);
        static readonly TimeSpan MaxPump = TimeSpan.FromSeconds(15);

        sealed class Handle
        {
            public string Label;
            public Action Tap, Select;
            public Action<string> Type, Pick;
        }

        readonly List<Handle> _handles = new List<Handle>();
        readonly List<Exception> _errors = new List<Exception>();
        readonly ConditionalWeakTable<Cell, object> _appeared = new ConditionalWeakTable<Cell, object>();
        readonly List<(GoogleMap Map, Marker Marker)> _markers = new List<(GoogleMap, Marker)>();
        DeviceBrowser _browser;
        VisualElement _focused;
        string _fileKind;
        TaskCompletionSource<string> _file;
        int _externalSeen, _appsShown, _toastsSeen, _errorsShown;
        bool _quit;

        /// <summary>Starts the app as Android does at launch (its [Application], then the MainLauncher activity)
        /// and shows it. <paramref name="created"/> runs after Application.OnCreate, before any activity.</summary>
        public static Screen Launch(Assembly app, Action<Android.App.Application> created = null)
        {
            // Android starts the app's process with its private files folder as home, which is
            // Environment.SpecialFolder.Personal there; here it lies in the device's storage.
            var files = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Android.OS.Environment.ExternalStorageDirectory.Path), "data", "files");
            System.IO.Directory.CreateDirectory(files);
            System.Environment.SetEnvironmentVariable("HOME", files);
            System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);
            // A phone starts on its Wi-Fi.
            CrossConnectivity.Current.Set(ConnectionType.WiFi);
            // Android runs the app's process in the phone's locale: French, or DRALAVIA_LOCALE.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture
                = CultureInfo.CurrentUICulture = new CultureInfo(System.Environment.GetEnvironmentVariable("DRALAVIA_LOCALE") ?? "fr-FR");
            var application = ActivityThread.Start(app);
            created?.Invoke(application);
            var screen = new Screen();
            Xamarin.Essentials.MediaPicker.Chooser = screen.AskFile;
            screen.Pump();
            return screen;
        }

        /// <summary>Exceptions the app let escape on the main thread (a device would have closed it).</summary>
        public IReadOnlyList<Exception> Errors => _errors;

        public bool Closed => _quit || ActivityThread.Activities.Count == 0;

        /// <summary>Lets the main thread run until nothing has been posted for a moment.</summary>
        public void Pump()
        {
            var end = DateTime.UtcNow + MaxPump;
            while (true)
            {
                try
                {
                    Looper.MainLooper.RunUntilIdle(Quiet, end - DateTime.UtcNow);
                    break;
                }
                catch (Exception e) { _errors.Add(e); }
            }
            OpenBrowserIfAsked();
        }

        /// <summary>Lets the main thread run until done() holds or the timeout passes.</summary>
        public bool Pump(Func<bool> done, TimeSpan timeout)
        {
            var end = DateTime.UtcNow + timeout;
            while (true)
            {
                try
                {
                    var ok = Looper.MainLooper.RunUntil(() => { OpenBrowserIfAsked(); return done(); }, end - DateTime.UtcNow);
                    if (ok || DateTime.UtcNow >= end)
                        return ok;
                }
                catch (Exception e) { _errors.Add(e); }
            }
        }

        /// <summary>Waits until the screen shows the text (case ignored); false when the timeout passes first.</summary>
        public bool WaitFor(string text, TimeSpan? timeout = null) =>
            Pump(() => Render().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0, timeout ?? TimeSpan.FromSeconds(30));

        /// <summary>Carries out one typed command, lets the app run until idle, and returns the screen.</summary>
        public string Do(string command)
        {
            var words = (command ?? "").Trim();
            var space = words.IndexOf(' ');
            var verb = (space < 0 ? words : words.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : words.Substring(space + 1).Trim();
            if (_handles.Count == 0)
                Render();
            // Another page on top has taken the focus away.
            Element page = _focused;
            while (page != null && !(page is Page))
                page = page.Parent;
            if (_focused != null && page != Leaf(TopPage()))
                Focus(null);
            // The screen shows the toasts and errors that came since the last command.
            _toastsSeen = Toast.ShownToasts.Count;
            _appsShown = ActivityThread.ExternalIntents.Count;
            _errorsShown = _errors.Count;
            switch (verb)
            {
                case "":
                    break;
                case "tap":
                    (Find(rest).Tap ?? throw new ScreenException("Nothing to tap there."))();
                    break;
                case "select":
                    (Find(rest).Select ?? throw new ScreenException("Not a list row."))();
                    break;
                case "type":
                case "pick":
                    var parts = rest.Split(new[] { ' ' }, 2);
                    var h = Find(parts[0], numberOnly: true);
                    var value = parts.Length > 1 ? parts[1] : "";
                    ((verb == "type" ? h.Type : h.Pick) ?? throw new ScreenException($"Can't {verb} there."))(value);
                    break;
                case "marker":
                    var tapped = FindMarker(rest);
                    tapped.Map.ClickMarker(tapped.Marker);
                    break;
                case "drag":
                    var to = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (to.Length != 3 || !double.TryParse(to[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var lat)
                                       || !double.TryParse(to[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var lng))
                        throw new ScreenException("drag <n> <lat> <lng>, e.g. drag 1 50.63 3.06");
                    var dragged = FindMarker(to[0]);
                    if (!dragged.Marker.Draggable)
                        throw new ScreenException("That marker can't be moved.");
                    dragged.Map.DragMarker(dragged.Marker, new LatLng(lat, lng));
                    break;
                case "file":
                    var path = System.IO.Path.Combine(Android.OS.Environment.ExternalStorageDirectory.Path, rest);
                    if (_file == null)
                        throw new ScreenException("The app asks for no file.");
                    if (rest.Length == 0 || !System.IO.File.Exists(path))
                        throw new ScreenException($"No file {path}.");
                    GiveFile(path);
                    break;
                case "network":
                    if (rest != "on" && rest != "off")
                        throw new ScreenException("network off|on");
                    CrossConnectivity.Current.Set(rest == "on" ? new[] { ConnectionType.WiFi } : new ConnectionType[0]);
                    break;
                case "back":
                    Back();
                    break;
                case "alert":
                    Answer(rest);
                    break;
                case "link":
                    var url = rest.StartsWith("?") ? "belvarix://open" + rest : rest;
                    ActivityThread.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                    break;
                case "refresh":
                    Refresh();
                    break;
                case "wait":
                    if (!WaitFor(rest))
                        throw new ScreenException($"\"{rest}\" did not show.");
                    break;
                case "quit":
                    _quit = true;
                    ActivityThread.FinishAll();
                    break;
                default:
                    throw new ScreenException("Unknown command. Commands:\n" + Help);
            }
            Pump();
            return Render();
        }

        Handle Find(string target, bool numberOnly = false)
        {
            if (int.TryParse(target, out var n))
                return n >= 1 && n <= _handles.Count ? _handles[n - 1] : throw new ScreenException($"No [{n}] on the screen.");
            if (numberOnly || target.Length == 0)
                throw new ScreenException("Give the number shown in [ ].");
            Render();
            return _handles.FirstOrDefault(h => string.Equals(h.Label, target, StringComparison.OrdinalIgnoreCase))
                   ?? _handles.Where(h => h.Label.IndexOf(target, StringComparison.OrdinalIgnoreCase) >= 0).OrderBy(h => h.Label.Length).FirstOrDefault()
                   ?? throw new ScreenException($"Nothing showing \"{target}\".");
        }

        (GoogleMap Map, Marker Marker) FindMarker(string number) =>
            int.TryParse(number, out var n) && n >= 1 && n <= _markers.Count ? _markers[n - 1] : throw new ScreenException($"No marker {number} on the map.");

        /// <summary>MediaPicker's chooser: the screen shows that the app asks for a file until one is given or Back.</summary>
        Task<string> AskFile(string kind)
        {
            _fileKind = kind;
            _file = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            return _file.Task;
        }

        void GiveFile(string path)
        {
            var file = _file;
            _file = null;
            file.SetResult(path);
        }

        /// <summary>A tap on an entry or editor gives it the focus (and takes it from the one that had it).</summary>
        void Focus(VisualElement v)
        {
            if (_focused != v)
                _focused?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            _focused = v;
            v?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        void Back()
        {
            if (_browser != null)
            {
                _browser = null;
                Xamarin.Essentials.WebAuthenticator.Cancel();
            }
            else if (_file != null)
                GiveFile(null);
            else if (PopupManager.Current != null)
                PopupManager.Dismiss();
            else
                ActivityThread.Back();
        }

        static void Answer(string answer)
        {
            switch (PopupManager.Current)
            {
                case AlertArguments alert:
                    var yes = answer.Equals("yes", StringComparison.OrdinalIgnoreCase) || answer.Equals(alert.Accept ?? "", StringComparison.OrdinalIgnoreCase);
                    var no = answer.Equals("no", StringComparison.OrdinalIgnoreCase) || answer.Equals(alert.Cancel ?? "", StringComparison.OrdinalIgnoreCase);
                    if (!yes && !no)
                        throw new ScreenException("Answer the alert with yes or no.");
                    PopupManager.Answer(yes);
                    break;
                case ActionSheetArguments sheet:
                    var button = new[] { sheet.Cancel, sheet.Destruction }.Concat(sheet.Buttons ?? Enumerable.Empty<string>())
                        .FirstOrDefault(b => b != null && b.Equals(answer, StringComparison.OrdinalIgnoreCase));
                    PopupManager.Answer(button ?? throw new ScreenException("The action sheet has no such button."));
                    break;
                case PromptArguments _:
                    if (answer.Equals("no", StringComparison.OrdinalIgnoreCase))
                        PopupManager.Dismiss();
                    else
                        PopupManager.Answer(answer);
                    break;
                default:
                    throw new ScreenException("No alert is open.");
            }
        }

        void Refresh()
        {
            var page = Leaf(TopPage());
            var list = Descendants(page).FirstOrDefault(e => e is ListView l && l.IsPullToRefreshEnabled || e is RefreshView);
            switch (list)
            {
                case ListView l: l.BeginRefresh(); break;
                case RefreshView r: r.IsRefreshing = true; break;
                default: throw new ScreenException("Nothing to refresh here.");
            }
        }

        /// <summary>WebAuthenticator opens the sign-in page in the device's browser: it shows on this screen.</summary>
        void OpenBrowserIfAsked()
        {
            var intents = ActivityThread.ExternalIntents;
            if (intents.Count < _externalSeen)
                _externalSeen = 0;  // the app was started again
            for (; _externalSeen < intents.Count; _externalSeen++)
            {
                var data = intents[_externalSeen].Data?.ToString();
                if (intents[_externalSeen].Action == Intent.ActionView && DeviceBrowser.Shows(data))
                    _browser = new DeviceBrowser(new Uri(data), BackToApp);
            }
        }

        /// <summary>The browser was sent to the app's scheme: Android starts the activity that handles it.</summary>
        void BackToApp(string location)
        {
            _browser = null;
            ActivityThread.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(location)));
        }

        // ---- showing ----

        /// <summary>The screen as text; the numbers in [ ] are what tap/type/pick/select take.</summary>
        public string Render()
        {
            _handles.Clear();
            _markers.Clear();
            var sb = new StringBuilder();
            if (!CrossConnectivity.Current.IsConnected)
                sb.AppendLine("(network off)");
            if (_browser != null)
                _browser.Render(sb, (label, tap, type) => Add(label, tap, type: type));
            else if (TopPage() is Page page)
                RenderPage(page, sb);
            else
                sb.AppendLine($"({ActivityThread.Top?.GetType().Name ?? "no activity"})");

            switch (PopupManager.Current)
            {
                case AlertArguments a:
                    sb.AppendLine($"-- alert: {a.Title} --").AppendLine(Clean(a.Message));
                    sb.AppendLine(a.Cancel == null ? $"   alert yes ({a.Accept})" : $"   alert yes ({a.Accept}) | alert no ({a.Cancel})");
                    break;
                case ActionSheetArguments s:
                    sb.AppendLine($"-- action sheet: {s.Title} --");
                    sb.AppendLine("   alert " + string.Join(" | ", new[] { s.Destruction }.Concat(s.Buttons ?? Enumerable.Empty<string>()).Append(s.Cancel).Where(b => b != null)));
                    break;
                case PromptArguments p:
                    sb.AppendLine($"-- prompt: {p.Title} --").AppendLine(Clean(p.Message)).AppendLine($"   alert <text> ({p.Accept}) | alert no ({p.Cancel})");
                    break;
            }
            if (_file != null)
                sb.AppendLine($"-- the app asks for a file ({_fileKind}) --").AppendLine("   file <path> | back");
            var intents = ActivityThread.ExternalIntents;
            for (var i = Math.Min(_appsShown, intents.Count); i < intents.Count; i++)
                if (!(intents[i].Action == Intent.ActionView && DeviceBrowser.Shows(intents[i].Data?.ToString())))
                    sb.AppendLine($"other app started: {intents[i].Action} {intents[i].Data}");
            var toasts = Toast.ShownToasts;
            for (var i = Math.Min(_toastsSeen, toasts.Count); i < toasts.Count; i++)
                sb.AppendLine("toast: " + toasts[i].Text);
            for (var i = _errorsShown; i < _errors.Count; i++)
            {
                var inner = _errors[i].GetBaseException();
                sb.AppendLine("!! app error: " + _errors[i].GetType().Name + ": " + _errors[i].Message
                              + (inner == _errors[i] ? "" : $" <- {inner.GetType().Name}: {inner.Message}"));
            }
            return sb.ToString();
        }


        static Page TopPage()
        {
            var app = Application.Current;
            return app?.NavigationProxy.ModalStack.LastOrDefault() ?? app?.MainPage;
        }

        static Page Inner(Page page) => page switch
        {
            NavigationPage n => n.CurrentPage,
            TabbedPage t => t.CurrentPage,
            CarouselPage c => c.CurrentPage,
            FlyoutPage f => f.Detail,
            _ => null,
        };

        static Page Leaf(Page page)
        {
            while (Inner(page) is Page inner)
                page = inner;
            return page;
        }

        void RenderPage(Page top, StringBuilder sb)
        {
            var chain = new List<Page>();
            for (var p = top; p != null; p = Inner(p))
                chain.Add(p);
            var leaf = chain.Last();
            sb.AppendLine($"== {Clean(leaf.Title) ?? leaf.GetType().Name} ==" + (leaf.IsBusy ? " (busy)" : ""));
            foreach (var tabs in chain.OfType<TabbedPage>())
                sb.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(c =>
                    Add(Clean(c.Title) ?? c.GetType().Name, () => tabs.CurrentPage = c) + (c == tabs.CurrentPage ? " *" : ""))));
            var toolbar = chain.SelectMany(p => p.ToolbarItems).Where(t => t.IsEnabled).ToList();
            if (toolbar.Count > 0)
                sb.AppendLine("toolbar: " + string.Join(" | ", toolbar.Select(t =>
                    Add(Clean(t.Text) ?? t.AutomationId ?? "item", () => ((IMenuItemController)t).Activate()))));
            if (chain.Count > 1 && chain[chain.Count - 2] is NavigationPage && NavigationPage.GetTitleView(leaf) is View title)
                Walk(title, 0, sb, true);
            Walk(leaf, 0, sb, true);
        }

        /// <summary>Writes the element's lines: text when <paramref name="texts"/>, a numbered line for what can be touched.</summary>
        void Walk(Element e, int depth, StringBuilder sb, bool texts)
        {
            if (!Shown(e))
                return;
            var pad = new string(' ', depth * 2);
            switch (e)
            {
                case Label l:
                    if (texts && Text(l) is string t)
                        sb.AppendLine(pad + t);
                    return;
                case Button b:
                    sb.AppendLine(pad + Add(LabelOf(b, b.Text), Touch(b, b.SendClicked)) + Disabled(b));
                    return;
                case ImageButton ib:
                    sb.AppendLine(pad + Add(LabelOf(ib, null), Touch(ib, ib.SendClicked)) + Disabled(ib));
                    return;
                case Entry en:
                    sb.AppendLine(pad + Add(Field("entry", en.IsPassword && !string.IsNullOrEmpty(en.Text) ? "****" : en.Text, en.Placeholder),
                        Touch(en, () => Focus(en)), type: s => Touch(en, () => en.Text = s)()) + Disabled(en));
                    return;
                case Editor ed:
                    sb.AppendLine(pad + Add(Field("editor", ed.Text, ed.Placeholder), Touch(ed, () => Focus(ed)), type: s => Touch(ed, () => ed.Text = s)()) + Disabled(ed));
                    return;
                case Xamarin.Forms.Maps.Map map:
                    var native = (Platform.GetRenderer(map) as ViewRenderer<Xamarin.Forms.Maps.Map, MapView>)?.Control?.Map;
                    var markers = native?.Markers ?? Array.Empty<Marker>();
                    sb.AppendLine(pad + $"map: {markers.Count} marker(s)");
                    foreach (var m in markers)
                    {
                        _markers.Add((native, m));
                        sb.AppendLine(pad + $"  marker {_markers.Count}: {m.Title ?? "cluster of " + m.Icon?.Label} "
                                      + string.Format(CultureInfo.InvariantCulture, "({0:0.#####}, {1:0.#####})", m.Position.Latitude, m.Position.Longitude)
                                      + (m.Draggable ? " (movable)" : ""));
                    }
                    return;
                case SearchBar sbar:
                    sb.AppendLine(pad + Add(Field("search", sbar.Text, sbar.Placeholder), Touch(sbar, sbar.OnSearchButtonPressed), type: s => Touch(sbar, () => sbar.Text = s)()));
                    return;
                case Picker pk:
                    sb.AppendLine(pad + Add(Field("picker", pk.SelectedIndex >= 0 && pk.SelectedIndex < pk.Items.Count ? pk.Items[pk.SelectedIndex] : null, pk.Title),
                        null, pick: s => Touch(pk, () => pk.SelectedIndex = IndexOf(pk.Items, s))()) + " {" + string.Join(" | ", pk.Items) + "}" + Disabled(pk));
                    return;
                case Switch sw:
                    sb.AppendLine(pad + Add("switch " + (sw.IsToggled ? "on" : "off"), Touch(sw, () => sw.IsToggled = !sw.IsToggled)) + Disabled(sw));
                    return;
                case CheckBox cb:
                    sb.AppendLine(pad + Add((cb.IsChecked ? "[x]" : "[ ]"), Touch(cb, () => cb.IsChecked = !cb.IsChecked)) + Disabled(cb));
                    return;
                case ActivityIndicator ai:
                    if (ai.IsRunning)
                        sb.AppendLine(pad + "(loading...)");
                    return;
                case WebView wv:
                    var html = (wv.Source as HtmlWebViewSource)?.Html;
                    sb.AppendLine(pad + (html != null ? StripTags(html) : "web: " + (wv.Source as UrlWebViewSource)?.Url));
                    return;
                case ListView lv:
                    RenderList(lv, depth, sb, texts);
                    return;
            }

            var tap = TapOf(e);
            if (tap != null && e is View view)
            {
                var summary = Summary(view);
                sb.AppendLine(pad + Add(summary ?? LabelOf(view, null), tap) + Selected(e) + Disabled(view));
                depth++;
                texts = false;
            }
            foreach (var child in ((IElementController)e).LogicalChildren.ToArray())
                Walk(child, depth, sb, texts);
        }

        void RenderList(ListView lv, int depth, StringBuilder sb, bool texts)
        {
            if (lv.HeaderElement is Element header)
                Walk(header, depth, sb, texts);
            var items = ((ITemplatedItemsView<Cell>)lv).TemplatedItems;
            if (lv.IsGroupingEnabled)
            {
                for (var g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    var headerCell = items[g];
                    sb.AppendLine(new string(' ', depth * 2) + "# " + (CellText(headerCell) ?? group.Name));
                    for (var i = 0; i < group.Count; i++)
                    {
                        int gi = g, ii = i;
                        var cell = group[i];
                        RenderRow(lv, cell, () => lv.NotifyRowTapped(gi, ii, cell), depth, sb);
                    }
                }
            }
            else
            {
                for (var i = 0; i < items.Count; i++)
                {
                    int ii = i;
                    var cell = items[i];
                    RenderRow(lv, cell, () => lv.NotifyRowTapped(ii, cell), depth, sb);
                }
            }
            if (lv.FooterElement is Element footer)
                Walk(footer, depth, sb, texts);
        }

        /// <summary>A row: one numbered line (a tap goes to the row's own tap handler if it has one, else selects
        /// the row), then what can be touched inside it. A row shown is a row that appeared (paging).</summary>
        void RenderRow(ListView lv, Cell cell, Action select, int depth, StringBuilder sb)
        {
            if (!_appeared.TryGetValue(cell, out _))
            {
                _appeared.Add(cell, null);
                lv.SendCellAppearing(cell);
            }
            var pad = new string(' ', depth * 2);
            if (cell is ViewCell vc && vc.View is View view)
            {
                if (!Shown(view))
                    return;
                sb.AppendLine(pad + Add(Summary(view) ?? "row", TapOf(view) ?? select, select: select) + Selected(view));
                foreach (var child in ((IElementController)view).LogicalChildren.ToArray())
                    Walk(child, depth + 1, sb, false);
            }
            else
                sb.AppendLine(pad + Add(CellText(cell) ?? "row", select, select: select));
        }

        string Add(string label, Action tap, Action select = null, Action<string> type = null, Action<string> pick = null)
        {
            _handles.Add(new Handle { Label = label ?? "", Tap = tap, Select = select, Type = type, Pick = pick });
            return $"[{_handles.Count}] {label}";
        }

        /// <summary>What a tap on the element does: its tap gestures, or its Command; null when it takes no tap.</summary>
        static Action TapOf(Element e)
        {
            if (e is View v)
            {
                var taps = v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps.Count > 0)
                    return Touch(v, () =>
                    {
                        foreach (var t in taps.Where(t => t.NumberOfTapsRequired <= 1).DefaultIfEmpty(taps[0]))
                            t.SendTapped(v);
                    });
            }
            // A RefreshView's Command is its pull to refresh (the refresh command).
            var command = e is RefreshView ? null : e.GetType().GetProperty("Command", typeof(ICommand));
            if (command?.GetValue(e) is ICommand c)
            {
                var parameter = e.GetType().GetProperty("CommandParameter")?.GetValue(e);
                return Touch(e as VisualElement, () =>
                {
                    if (c.CanExecute(parameter))
                        c.Execute(parameter);
                });
            }
            return null;
        }

        /// <summary>The action, refused when the element or one around it is disabled, as on the phone.</summary>
        static Action Touch(VisualElement v, Action action) => () =>
        {
            for (Element e = v; e != null; e = e.Parent)
                if (e is VisualElement ve && !ve.IsEnabled)
                    throw new ScreenException("It is disabled.");
            action();
        };

        /// <summary>On screen: visible, not transparent, not scaled to nothing.</summary>
        static bool Shown(Element e) => !(e is VisualElement v) || v.IsVisible && v.Opacity > 0 && v.Scale > 0;

        static IEnumerable<Element> Descendants(Element e) =>
            new[] { e }.Concat(((IElementController)e).LogicalChildren.Where(Shown).SelectMany(Descendants));

        /// <summary>The texts inside a touchable element, outside what can be touched by itself.</summary>
        static string Summary(View view)
        {
            var texts = new List<string>();
            void Collect(Element e)
            {
                if (!Shown(e))
                    return;
                if (e is Label l)
                {
                    if (Text(l) is string t) texts.Add(t);
                    return;
                }
                if (e is InputView || e is Button || e is ImageButton || e is Picker || e != view && TapOf(e) != null)
                    return;
                foreach (var child in ((IElementController)e).LogicalChildren.ToArray())
                    Collect(child);
            }
            Collect(view);
            var s = string.Join(" · ", texts);
            return s.Length == 0 ? null : s.Length > 200 ? s.Substring(0, 200) + "..." : s;
        }

        static string Text(Label l) =>
            Clean(l.FormattedText != null ? string.Concat(l.FormattedText.Spans.Select(s => s.Text))
                  : l.TextType == TextType.Html ? StripTags(l.Text) : l.Text);

        static string CellText(Cell cell) => cell switch
        {
            TextCell t => Clean(string.Join(" · ", new[] { t.Text, t.Detail }.Where(s => !string.IsNullOrWhiteSpace(s)))),
            ViewCell v when v.View != null => Summary(v.View),
            _ => null,
        };

        /// <summary>A text, or for an icon-only control its icon's name (an enum Icon property) or AutomationId.</summary>
        static string LabelOf(Element e, string text) =>
            Clean(text) ?? (e.GetType().GetProperty("Icon")?.GetValue(e) as Enum)?.ToString() ?? e.AutomationId ?? e.GetType().Name;

        static string Field(string kind, string text, string placeholder) =>
            $"{kind}: \"{text}\"" + (string.IsNullOrEmpty(placeholder) ? "" : $" ({placeholder})");

        static string Disabled(VisualElement v) => v.IsEnabled ? "" : " (disabled)";

        /// <summary>" *" for a chosen choice (the app's radio, tag and drawer views have an IsSelected or IsChecked).</summary>
        static string Selected(Element e) =>
            (e.GetType().GetProperty("IsSelected", typeof(bool)) ?? e.GetType().GetProperty("IsChecked", typeof(bool)))?.GetValue(e) is true ? " *" : "";

        static int IndexOf(IList<string> items, string item)
        {
            var i = items.ToList().FindIndex(s => string.Equals(s, item, StringComparison.OrdinalIgnoreCase));
            if (i < 0)
                i = items.ToList().FindIndex(s => s != null && s.IndexOf(item, StringComparison.OrdinalIgnoreCase) >= 0);
            return i >= 0 ? i : throw new ScreenException($"No item \"{item}\".");
        }

        internal static string StripTags(string html) =>
            html == null ? null : System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, @"<(br|/p|/div|/li|/h\d)\b[^>]*>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", ""));

        /// <summary>Trimmed text without icon-font glyphs (private use area) and blank lines; null when nothing is left.</summary>
        internal static string Clean(string s)
        {
            if (s == null)
                return null;
            s = new string(s.Where(c => c < '\uE000' || c > '\uF8FF').ToArray());
            s = Regex.Replace(s, @"[ \t\r]*\n\s*", "\n").Trim().Replace("\n", " / ");
            return s.Length == 0 ? null : s;
        }
    }
}

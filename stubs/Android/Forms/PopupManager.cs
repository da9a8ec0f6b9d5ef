// Stand-in for Xamarin.Forms.Platform.Android's popup handling: the alerts, action sheets and prompts that
// pages ask for (Page.DisplayAlert / DisplayActionSheet / DisplayPromptAsync, sent as MessagingCenter
// messages) wait here, oldest first, until the screen answers them; busy indicators are counted.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public static class PopupManager
    {
        static readonly object Subscriber = new object();
        static readonly List<object> Open = new List<object>();
        static bool _subscribed;
        static int _busy;

        /// <summary>The popup waiting for an answer (AlertArguments, ActionSheetArguments or PromptArguments), or null.</summary>
        public static object Current
        {
            get
            {
                lock (Open)
                    return Open.FirstOrDefault();
            }
        }

        /// <summary>How many pages show their busy indicator.</summary>
        public static int BusyCount => _busy;

        internal static void Subscribe()
        {
            if (_subscribed)
                return;
            _subscribed = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (_, a) => Add(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(Subscriber, Page.ActionSheetSignalName, (_, a) => Add(a));
            MessagingCenter.Subscribe<Page, PromptArguments>(Subscriber, Page.PromptSignalName, (_, a) => Add(a));
            MessagingCenter.Subscribe<Page, bool>(Subscriber, Page.BusySetSignalName, (_, busy) => _busy = Math.Max(0, _busy + (busy ? 1 : -1)));
        }

        static void Add(object arguments)
        {
            lock (Open)
                Open.Add(arguments);
        }

        static T Take<T>() where T : class
        {
            lock (Open)
            {
                if (!(Open.FirstOrDefault() is T current))
                    throw new InvalidOperationException($"No {typeof(T).Name} is open.");
                Open.RemoveAt(0);
                return current;
            }
        }

        /// <summary>Taps the alert's accept (true) or cancel (false) button.</summary>
        public static void Answer(bool accept) => Take<AlertArguments>().SetResult(accept);

        /// <summary>Picks a button of the action sheet (its text), or enters and confirms the prompt's text.</summary>
        public static void Answer(string text)
        {
            switch (Current)
            {
                case ActionSheetArguments _:
                    var sheet = Take<ActionSheetArguments>();
                    if (text != sheet.Cancel && text != sheet.Destruction && !(sheet.Buttons?.Contains(text) ?? false))
                    {
                        lock (Open)
                            Open.Insert(0, sheet);
                        throw new ArgumentException($"The action sheet has no button \"{text}\".", nameof(text));
                    }
                    sheet.SetResult(text);
                    break;
                case PromptArguments _:
                    Take<PromptArguments>().SetResult(text);
                    break;
                default:
                    throw new InvalidOperationException("No action sheet or prompt is open.");
            }
        }

        /// <summary>Dismisses the popup as Back does: false for an alert, the cancel text for a sheet, null for a prompt.</summary>
        public static void Dismiss()
        {
            switch (Current)
            {
                case AlertArguments _: Take<AlertArguments>().SetResult(false); break;
                case ActionSheetArguments _: var s = Take<ActionSheetArguments>(); s.SetResult(s.Cancel); break;
                case PromptArguments _: Take<PromptArguments>().SetResult(null); break;
            }
        }
    }
}

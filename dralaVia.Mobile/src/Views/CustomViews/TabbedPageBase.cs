/*
 * Base page for pages that draw their own tab bar: subclasses register each content view with its
 * button through AddView, which numbers them from zero in call order, and SelectTab restyles every
 * button as active or inactive by that number.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.CustomViews
{
    public abstract class TabbedPageBase : ContentPage
    {
        /// <summary>
        /// Looked up in the application resources when the page is constructed, so both styles must
        /// already exist by then.
        /// </summary>
        protected readonly Style ActiveTabButtonStyle = (Style)Application.Current.Resources["TabbedButtonActive"];
        protected readonly Style InactiveTabButtonStyle = (Style)Application.Current.Resources["TabbedButtonInactive"];
        protected Layout<View> MainPanel;
        protected List<TabItem> TabItems = new List<TabItem>();
        private int index;


        protected void AddView(ContentView view, VisualElement button)
        {
            TabItems.Add(new TabItem(view, index++, button));
        }

        protected void SelectTab(int position)
        {
            // A position that matches no tab leaves every button inactive.
            foreach (var tabItem in TabItems) tabItem.Button.Style = tabItem.Position == position ? ActiveTabButtonStyle : InactiveTabButtonStyle;
        }
    }

    public class TabItem
    {
        public TabItem(ContentView view, int position, VisualElement button)
        {
            View = view;
            Position = position;
            Button = button;
        }

        public ContentView View { get; set; }

        public int Position { get; set; }

        public VisualElement Button { get; set; }
    }
}

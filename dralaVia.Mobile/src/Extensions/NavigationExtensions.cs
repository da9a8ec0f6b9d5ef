using dralaVia.Mobile.Interfaces;
using Xamarin.Forms;

namespace dralaVia.Mobile.Extensions
{
    public static class NavigationExtensions
    {
        /// <summary>
        /// Marks the pages of the navigation stack (and the tabs of a tabbed one) that can reload
        /// their data (IHaveForceRefresh), so they do when they appear again.
        /// </summary>
        public static void FlagToRefresh(this INavigation navigation)
        {
            foreach (var page in navigation.NavigationStack)
            {
                Flag(page);
                if (page is MultiPage<Page> tabs)
                {
                    foreach (var child in tabs.Children) Flag(child);
                }
            }
        }

        private static void Flag(Page page)
        {
            if (page is IHaveForceRefresh refreshable) refreshable.ShouldRefresh = true;
        }
    }
}

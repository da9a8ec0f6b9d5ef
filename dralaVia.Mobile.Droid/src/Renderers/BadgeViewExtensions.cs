/*
 * Keeps a native badge's text in step with the badge text attached to a Forms element, and
 * searches an Android view tree for a descendant of a given view type.
 */
using Android.Views;
using dralaVia.Mobile.Views.CustomViews;
using System.ComponentModel;
using Xamarin.Forms;

namespace dralaVia.Mobile.Droid.Renderers
{
    static class BadgeViewExtensions
    {
        public static void UpdateFromElement(this BadgeView badgeView, Page element)
        {
            var badgeText = TabBadge.GetBadgeText(element);
            badgeView.Text = badgeText;
        }
        public static void UpdateFromPropertyChangedEvent(this BadgeView badgeView, Element element, PropertyChangedEventArgs e)
        {
            // Any other property change is ignored, so unrelated updates leave the badge text as
            // it is.
            if (e.PropertyName == TabBadge.BadgeTextProperty.PropertyName)
            {
                badgeView.Text = TabBadge.GetBadgeText(element);
                return;
            }
        }

        /// <summary>
        /// Searches depth-first, testing each child before its own children, so the first match in
        /// layout order wins. A ViewGroup that is itself a T is returned without looking inside it,
        /// and the result is null when the parent is null or nothing matches.
        /// </summary>
        public static T FindChildOfType<T>(this ViewGroup parent) where T : Android.Views.View
        {
            if (parent == null)
                return null;

            if (parent.ChildCount == 0)
                return null;

            for (int i = 0; i < parent.ChildCount; i++)
            {
                var child = parent.GetChildAt(i);
                if (child is T)
                    return child as T;

                if (child is ViewGroup)
                {
                    var result = (child as ViewGroup).FindChildOfType<T>();
                    if (result != null)
                        return result;
                }
            }
            
            return null;
        }
    }
}

using Android.Content;
using Android.Views;
using Android.Widget;

namespace dralaVia.Mobile.Droid.Renderers
{
    /// <summary>
    /// The count shown on a tab (TabBadge.BadgeText); hidden while there is nothing to show.
    /// </summary>
    public class BadgeView : TextView
    {
        public BadgeView(Context context) : base(context)
        {
            Visibility = ViewStates.Gone;
        }

        public new string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
            }
        }
    }
}

/*
 * Android effect that, on attach, finds a BottomNavigationView as the second child of the
 * container's first child and sets its label visibility mode to labeled. If either view is missing
 * it does nothing, and detaching does not restore the earlier mode.
 */
using Android.Views;
using Google.Android.Material.BottomNavigation;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ResolutionGroupName(dralaVia.Mobile.Effects.NoShiftEffect.GroupName)]
[assembly: Xamarin.Forms.ExportEffect(typeof(dralaVia.Mobile.Droid.Effects.NoShiftEffect), dralaVia.Mobile.Effects.NoShiftEffect.EffectName)]

namespace dralaVia.Mobile.Droid.Effects
{
    public class NoShiftEffect : PlatformEffect
    {
        private const int LabelVisibilityLabeled = 1;

        protected override void OnAttached()
        {
            if (!(Container.GetChildAt(0) is ViewGroup viewGroup))
                return;
            if (!(viewGroup.GetChildAt(1) is BottomNavigationView nav))
                return;
            nav.LabelVisibilityMode = LabelVisibilityLabeled;
        }

        protected override void OnDetached()
        {
        }
    }
}

/*
 * Provides Xamarin.Forms animation routines: a tap bounce that also logs an analytics event, a
 * staggered scale-in of several views, and scale or fade helpers that toggle visibility around the
 * animation. Each animated routine catches animation failures and sets the final Scale or Opacity
 * directly instead. DominoIn calls ScaleDown to zero every view before growing them one by one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.Utils
{
    public static class AnimationHelper
    {
        /// <summary>
        /// Bounces the element to 80% and back, 100 ms each way, then logs an analytics event named
        /// by AutomationId, or else by Button text; with neither, nothing is logged. The sender
        /// must be a VisualElement or the cast throws.
        /// </summary>
        public static async Task TapButtonAnimation(object sender)
        {
            var button = (VisualElement) sender;
            try
            {
                await button.ScaleTo(0.8, 100);
                await button.ScaleTo(1, 100);
            }
            catch(InvalidOperationException)
            {
            }

            if (!string.IsNullOrEmpty(button.AutomationId))
            {
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent(button.AutomationId);
            }
            else if (sender is Xamarin.Forms.Button buttonWithAutomation && !string.IsNullOrEmpty(buttonWithAutomation.Text))
            {
                Microsoft.AppCenter.Analytics.Analytics.TrackEvent(buttonWithAutomation.Text);
            }
        }

        public static async Task DominoIn(IEnumerable<View> viewsToAnimate, int animationSpeed = 250, Easing easing = null)
        {
            if (viewsToAnimate == null)
            {
                return;
            }
            var viewsToAnimArray = viewsToAnimate.ToArray();
            try
            {
                easing = easing ?? Easing.SinIn;
                ScaleDown(viewsToAnimArray);
                // The stagger is two thirds of the duration in integer math, e.g. 250 gives 500/3
                // = 166 ms, so each view starts before the previous one finishes.
                var transitionDelay = 2 * animationSpeed/3;
                foreach (var t in viewsToAnimArray)
                {
                    // Not awaited, so the growths overlap; only the delay paces the loop.
                    t.ScaleTo(1, (uint) animationSpeed, easing);
                    await Task.Delay(transitionDelay);
                }
            }
            catch (Exception)
            {
                // On any failure every view is forced to full size, so none stays hidden at scale
                // 0.
                foreach (var t in viewsToAnimArray)
                {
                    t.Scale = 1;
                }
            }
        }
        public static void ScaleDown(IEnumerable<View> viewsToAnimate)
        {
            if (viewsToAnimate == null)
            {
                return;
            }
            foreach (var t in viewsToAnimate)
            {
                t.Scale = 0;
            }
        }

        public static async Task SafeScaleTo(this VisualElement viewElement, int scale)
        {
            try
            {
                // Any positive value means show and zero or negative means hide; the catch assigns
                // the raw number instead.
                await viewElement.SafeScaleTo(scale > 0);
            }
            catch (Exception)
            {
                viewElement.Scale = scale;
            }
        }

        public static async Task SafeScaleTo(this VisualElement viewElement, bool scale)
        {
            if (viewElement == null)
            {
                return;
            }

            try
            {
                // The element is made visible before growing and hidden only after shrinking
                // finishes, so both animations can be seen; the catch sets Scale alone and leaves
                // IsVisible as already changed.
                if (scale)
                {
                    viewElement.IsVisible = true;
                }

                await viewElement.ScaleTo(scale ? 1 : 0, 250);

                if (!scale)
                {
                    viewElement.IsVisible = false;
                }
            }
            catch (Exception)
            {
                viewElement.Scale = scale ? 1 : 0;
            }
        }

        public static async Task SafeFadeTo(this VisualElement visualElement, double opacity,
            bool handleVisibility = false)
        {
            try
            {
                // Any positive opacity makes the element visible first; it is hidden at 0 only
                // when handleVisibility is set.
                if (opacity > 0)
                {
                    visualElement.IsVisible = true;
                }

                await visualElement.FadeTo(opacity, 100);

                if (opacity == 0 && handleVisibility)
                {
                    visualElement.IsVisible = false;
                }
            }
            catch (Exception)
            {
                if (handleVisibility)
                {
                    visualElement.Opacity = opacity;
                    visualElement.IsVisible = opacity > 0;
                }
                else
                {
                    // Without handleVisibility the fallback snaps to fully opaque or fully
                    // transparent, e.g. 0.5 becomes 1.
                    visualElement.Opacity = opacity > 0 ? 1 : 0;
                }
            }
        }
    }
}

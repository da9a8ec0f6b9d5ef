/*
 * Renders a to-do item as a tappable card. Each time the binding context changes, it styles the
 * tag, border and date label from the item's state: green with a check icon when resolved, red
 * when unresolved, and a grey tag when not visible in the affaire. Taps are forwarded through
 * Tapped after an animation.
 */
using dralaVia.Mobile.ViewModels.ToDo;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.Utils;

namespace dralaVia.Mobile.Views.PointArret
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointArretItemView : Frame
    {
        public PointArretItemView()
        {
            InitializeComponent();
        }

        public event EventHandler Tapped;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other binding context, including null, leaves the current styling as it is.
            if (!(BindingContext is ToDoItemViewModel viewModel))
                return;

            ManageIsVisibleInAffaire(viewModel);
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Tapped fires only after the animation completes, and passes the gesture's sender
            // rather than this view.
            await AnimationHelper.TapButtonAnimation(sender);
            Tapped?.Invoke(sender, e);
        }

        private void ManageIsVisibleInAffaire(ToDoItemViewModel vm)
        {
            Tag.Text = vm.NumeroIEP;

            if (vm.IsVisibleInAffaire)
            {
                if (vm.IsResolved)
                {
                    Tag.AwesomeIcon = AwesomeChar.FaCheckCircleO;
                    Tag.Style = Application.Current.Resources["TagGreen"] as Style;

                    DateLabel.TextColor = Color.Black;
                    Border.BackgroundColor = ThemeColors.ToDoGreenColor;
                }
                else
                {
                    // An unresolved item loses its icon, so the tag is pushed down by 7 units.
                    Tag.AwesomeIcon = null;
                    Tag.Margin = new Thickness(0, 7, 0, 0);
                    Tag.Style = Application.Current.Resources["TagRed"] as Style;

                    Border.BackgroundColor = ThemeColors.ToDoRedColor;
                    DateLabel.TextColor = ThemeColors.ToDoRedColor;
                }
            }
            else
            {
                // Only the tag changes here; the border and date label keep the colours they
                // already had.
                Tag.TextColor = ThemeColors.MaterialGrey900;
                Tag.BackgroundColor = ThemeColors.ToDoGrayColor;
            }
        }
    }
}

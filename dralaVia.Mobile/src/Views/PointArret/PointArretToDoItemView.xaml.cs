using dralaVia.Mobile.ViewModels.ToDo;
using dralaVia.Mobile.Views.CustomElements;
using dralaVia.Mobile.Views.Utils;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.PointArret
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointArretToDoItemView : Frame
    {
        /// <summary>
        /// Raised with the gesture recognizer's sender and arguments, not with this view as sender.
        /// </summary>
        public event EventHandler Tapped;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null or other context type leaves the current styling untouched.
            if (!(BindingContext is ToDoItemViewModel vm))
                return;

            ManageIsVisibleInAffaire(vm);
        }

        public PointArretToDoItemView()
        {
            InitializeComponent();
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Awaiting the animation first means subscribers are notified only after it completes.
            await AnimationHelper.TapButtonAnimation(sender);
            Tapped?.Invoke(sender, e);
        }

        private void ManageIsVisibleInAffaire(ToDoItemViewModel vm)
        {
            Tag.Text = vm.NumeroIEP;

            // Visible items get a green check tag or a red tag, depending on whether they are
            // resolved. Hidden items only get grey tag colours, and their border and date label
            // keep their current values.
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
                    Tag.Margin = new Thickness(0, 7, 0, 0);
                    Tag.Style = Application.Current.Resources["TagRed"] as Style;
                    Border.BackgroundColor = ThemeColors.ToDoRedColor;
                    DateLabel.TextColor = ThemeColors.ToDoRedColor;
                }
            }
            else
            {
                Tag.TextColor = ThemeColors.MaterialGrey900;
                Tag.BackgroundColor = ThemeColors.ToDoGrayColor;
            }
        }
    }
}

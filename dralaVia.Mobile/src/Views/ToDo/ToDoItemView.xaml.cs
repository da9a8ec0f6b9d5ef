using System;
using dralaVia.Mobile.ViewModels.ToDo;
using dralaVia.Mobile.Views.CustomViews;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.ToDo
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToDoItemView : Frame
    {
        /// <summary>
        /// Raised after the tap animation completes, passing on the original gesture sender and
        /// arguments.
        /// </summary>
        public event EventHandler Tapped;

        public ToDoItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each case only assigns properties and none are reset first, so any value set by an
        /// earlier binding remains wherever the current case leaves it untouched.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other context, including null, leaves the current styling unchanged.
            if (!(BindingContext is ToDoItemViewModel toDoItemViewModel))
            {
                return;
            }

            switch (toDoItemViewModel.Type)
            {
                case ToDoType.Contact:
                    // Contact and PointDArret differ only in label text; their colours and tag
                    // come from ManageIsVisibleInAffaire.
                    ManageIsVisibleInAffaire(toDoItemViewModel);
                    TypeLabel.Text = "Contact";
                    break;

                case ToDoType.PointDArret:
                    ManageIsVisibleInAffaire(toDoItemViewModel);
                    TypeLabel.Text = "Point d'arrêt";
                    break;

                // Both non-conformity types share the blue colours; only the blocking one sets a
                // warning icon and the "Bloquante" tag.
                case ToDoType.NonConformiteBloquante:
                    Border.BackgroundColor = ThemeColors.ToDoBlueColor;
                    TypeLabel.TextColor = ThemeColors.ToDoBlueColor;
                    DateLabel.TextColor = ThemeColors.ToDoBlueColor;
                    Tag.TextColor = ThemeColors.ToDoBlueColor;
                    Tag.BackgroundColor = ThemeColors.ToDoLightBlueColor;
                    Tag.AwesomeIcon = CustomElements.AwesomeChar.FaExclamationTriangle;
                    Tag.Text = "Bloquante";
                    TypeLabel.Text = "Non conformité";
                    break;

                case ToDoType.NonConformiteNonBloquante:
                    Border.BackgroundColor = ThemeColors.ToDoBlueColor;
                    TypeLabel.TextColor = ThemeColors.ToDoBlueColor;
                    DateLabel.TextColor = ThemeColors.ToDoBlueColor;
                    Tag.TextColor = ThemeColors.ToDoBlueColor;
                    Tag.BackgroundColor = ThemeColors.ToDoLightBlueColor;
                    Tag.Text = "Vérification";
                    TypeLabel.Text = "Non conformité";
                    break;

                case ToDoType.MarquagePiquetage:
                    Border.BackgroundColor = ThemeColors.ToDoRedColor;
                    TypeLabel.TextColor = ThemeColors.ToDoRedColor;
                    DateLabel.TextColor = ThemeColors.ToDoRedColor;
                    Tag.TextColor = ThemeColors.ToDoRedColor;
                    Tag.BackgroundColor = ThemeColors.ToDoBackgroundRedColor;
                    Tag.AwesomeIcon = CustomElements.AwesomeChar.FaExclamationCircle;
                    Tag.Text = "A valider";
                    TypeLabel.Text = "Marquage Piquetage";
                    break;

                default:
                    throw new NotImplementedException(toDoItemViewModel.Type.ToString());
            }
        }

        /// <summary>
        /// Puts NumeroIEP in the tag. A visible, resolved item gets a green tag and border with
        /// black labels. A visible, unresolved item gets red colours plus a 7-unit top margin on
        /// the tag. A hidden item only turns the tag grey, so the border and labels keep whatever
        /// colours they already had.
        /// </summary>
        private void ManageIsVisibleInAffaire(ToDoItemViewModel vm)
        {
            Tag.Text = vm.NumeroIEP;
            if (vm.IsVisibleInAffaire)
            {
                if (vm.IsResolved)
                {
                    Tag.AwesomeIcon = CustomElements.AwesomeChar.FaCheckCircleO;
                    Tag.TextColor = ThemeColors.ToDoGreenColor;
                    Tag.BackgroundColor = ThemeColors.ToDoBackgroundGreenColor;
                    DateLabel.TextColor = Xamarin.Forms.Color.Black;
                    TypeLabel.TextColor = Xamarin.Forms.Color.Black;
                    Border.BackgroundColor = ThemeColors.ToDoGreenColor;
                }
                else
                {
                    Tag.Margin = new Thickness(0, 7, 0, 0);
                    Tag.TextColor = ThemeColors.ToDoRedColor;
                    Tag.BackgroundColor = ThemeColors.ToDoBackgroundRedColor;
                    Border.BackgroundColor = ThemeColors.ToDoRedColor;
                    TypeLabel.TextColor = ThemeColors.ToDoRedColor;
                    DateLabel.TextColor = ThemeColors.ToDoRedColor;
                }
            }
            else
            {
                Tag.TextColor = ThemeColors.MaterialGrey900;
                Tag.BackgroundColor = ThemeColors.ToDoGrayColor;
            }
        }

        /// <summary>
        /// Because the animation is awaited first, listeners to Tapped run only after it finishes.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Add tap button animation
            await AnimationHelper.TapButtonAnimation(sender);

            Tapped?.Invoke(sender, e);
        }
    }
}

/*
 * Modal selection page bound to the shared point creation view model: picking an option makes that
 * view model update, then the page closes itself.
 */
using dralaVia.Mobile.ViewModels;
using dralaVia.Mobile.ViewModels.PointArret;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.PointArret
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectBranchementPointArretObject

    {
        private readonly PointArretCreateViewModel _pointArretCreateViewModel;


        public SelectBranchementPointArretObject(PointArretCreateViewModel pointArretCreateViewModel)
        {
            _pointArretCreateViewModel = pointArretCreateViewModel;
            // Set before InitializeComponent so bindings built from the XAML resolve against this
            // view model.
            BindingContext = pointArretCreateViewModel;
            InitializeComponent();
        }

        /// <summary>
        /// Neither text nor key is used; the view model update runs first, then the modal is
        /// popped.
        /// </summary>
        private async void RadioGroupView_OnSelected(string text, object key)
        {
            _pointArretCreateViewModel.UpdateObjet2();
            await Navigation.PopModalAsync();
        }

        public override bool TapLock { get; protected set; } = false;
    }
}

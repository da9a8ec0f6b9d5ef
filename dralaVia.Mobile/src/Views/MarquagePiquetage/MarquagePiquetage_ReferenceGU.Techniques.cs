/*
 * Loads the page's XAML at runtime and toggles a work nature on the view model: a selected nature
 * is removed with its techniques, otherwise the technique modal opens, both after the animation
 * finishes.
 */
using belvaRix.Contracts.Enum.MarquagePiquetage;
using belvaRix.Contracts.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    using System.Threading.Tasks;

    using dralaVia.Mobile.ViewModels.MarquagePiquetage;

	public partial class MarquagePiquetage_ReferenceGU : ContentPageBase
	{
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(MarquagePiquetage_ReferenceGU));
            FormPanel = this.FindByName<ScrollView>(nameof(FormPanel));
            this.MessageBox = this.FindByName<CustomViews.MessageBox>(nameof(MessageBox));
        }

        public async Task ChooseTechniqueSubscription(TypeNatureTravauxEnum natureTravaux, Task animation)
        {
            // The view model is taken lazily from BindingContext and cached on first call.
            if (this._vm == null)
            {
                this._vm = (MarquagePiquetageViewModel)this.BindingContext;
            }

            // A nonzero AND means the nature's bits are already set, e.g. 1|4 with 4 gives 4, so
            // it is removed.
            if ((this._vm.TypeNatureTravaux & natureTravaux) != 0)
            {
                int currentTypeNatureTravaux = (int)this._vm.TypeNatureTravaux;
                FlagExtensions.RemoveColumn(ref currentTypeNatureTravaux, (int)natureTravaux);
                // The new flags are written only after the animation, so bindings update once it
                // ends.
                await animation;
                this._vm.TypeNatureTravaux = (TypeNatureTravauxEnum)currentTypeNatureTravaux;
                this._vm.RemoveTechniquesOfNature(natureTravaux);
            }
            else
            {
                await animation;
                await this.ToModalChooseTechniques(natureTravaux);
            }
        }
	}
}

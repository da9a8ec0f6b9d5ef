/*
 * A modal popup lets the user pick techniques for one nature of works by editing temporary values
 * on the shared MarquagePiquetageViewModel. The constructor loads the view model for the given
 * nature and copies that nature's stored free text into TemporaryAutreTechnique. On validation,
 * the temporary flag and text are committed only if a linked technique is ticked or free text is
 * entered. The nature is then added to TypeNatureTravaux and the popup closes. SetTempFromAutre
 * and SetAutreFromTemp mirror each other, mapping the selected nature to its own AutreTechnique
 * field.
 */
using belvaRix.Contracts.Enum.MarquagePiquetage;
using belvaRix.Contracts.Extensions;
using dralaVia.Mobile.ViewModels.MarquagePiquetage;
using dralaVia.Mobile.Views.Utils;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.MarquagePiquetage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MarquagePiquetage_ChooseTechniques : CustomViews.PopupPage
    {
        bool _tapLock = false;
        /// <summary>
        /// The setter skips equal values, so PropertyChanged fires only on a real change.
        /// Valider_OnClicked uses this lock to ignore taps while one is being handled.
        /// </summary>
        public override bool TapLock { get => _tapLock; protected set { if (value == _tapLock) return; _tapLock = value; OnPropertyChanged(); } }

       
        /// <summary>
        /// The view model is bound and loaded, and the temporary text filled, before
        /// InitializeComponent, so XAML bindings read prepared values from the start.
        /// </summary>
        public MarquagePiquetage_ChooseTechniques(MarquagePiquetageViewModel vm, TypeNatureTravauxEnum typeNature)
        {
            BindingContext = vm;
            vm.LoadForChooseTechnique(typeNature);
            SetTempFromAutre(vm);
            Title = vm.TitleChooseTechniques;
            InitializeComponent();
        }

        private async void Valider_OnClicked(object sender, EventArgs e)
        {
            if (TapLock)
                return;
            TapLock = true;

            // The animation starts first and runs alongside the checks. It is awaited before the
            // popup closes.
            var task = AnimationHelper.TapButtonAnimation(sender);
            var vm = (MarquagePiquetageViewModel)BindingContext;

            // A nature without an entry cannot be validated, and the lock is released without
            // waiting for the animation.
            if (!TypeNatureTravauxEnumExtensions.LiaisonAvecTypeTechnique.ContainsKey(vm.NatureSelected))
            {
                TapLock = false;
                return;
            }

            // Each linked technique is tested as a bit of the temporary flag. For example, linked
            // values 1 and 4 with flag 4 give 4 & 4 != 0 and pass, while flag 2 with blank text
            // fails.
            if (TypeNatureTravauxEnumExtensions.LiaisonAvecTypeTechnique[vm.NatureSelected].Any(a => (vm.TemporaryTypeTechniqueFlag & (int)a) != 0) || !string.IsNullOrWhiteSpace(vm.TemporaryAutreTechnique))
            {
                int value = (int)vm.TypeNatureTravaux;
                vm.TypeNatureTravaux = (TypeNatureTravauxEnum)value.AddColumn((int)vm.NatureSelected);
                // The whole temporary flag replaces TypeTechniqueFlag.
                vm.TypeTechniqueFlag = vm.TemporaryTypeTechniqueFlag;
                SetAutreFromTemp(vm);

                await task;
                await Navigation.PopModalAsync();
            }

            // These lines also run after the popup closes, so the label is shown and the lock
            // released on both paths.
            await task;
            Label.IsVisible = true;
            TapLock = false;
        }

        /// <summary>
        /// Saves the text only into the selected nature's field and leaves other natures' text
        /// untouched. A nature not listed in the switch saves nothing.
        /// </summary>
        static void SetAutreFromTemp(MarquagePiquetageViewModel vm)
        {
            switch (vm.NatureSelected)
            {
                case TypeNatureTravauxEnum.ForageHorizontal:
                    vm.MarquagePiquetage.AutreTechniqueForageHorizontal = vm.TemporaryAutreTechnique;
                    break;
                case TypeNatureTravauxEnum.ForageVertical:
                    vm.MarquagePiquetage.AutreTechniqueForageVertical = vm.TemporaryAutreTechnique;
                    break;
                case TypeNatureTravauxEnum.Pose:
                    vm.MarquagePiquetage.AutreTechniquePose=vm.TemporaryAutreTechnique;
                    break;
                case TypeNatureTravauxEnum.TFE:
                    vm.MarquagePiquetage.AutreTechniqueTFE = vm.TemporaryAutreTechnique;
                    break;
                case TypeNatureTravauxEnum.Autre:
                    vm.MarquagePiquetage.AutreTechniqueAutre=vm.TemporaryAutreTechnique;
                    break;
            } 

            // Read after the switch, so it sees the text just saved: the flag is cleared only when
            // no nature holds any free text; text saved for another nature keeps it set.
            if (!string.IsNullOrWhiteSpace(vm.TemporaryAutreTechnique))
                vm.AnyAutreTechniqueSaisie = true;
            else if (string.IsNullOrWhiteSpace(vm.MarquagePiquetage.AutreTechniqueAutre)
                     && string.IsNullOrWhiteSpace(vm.MarquagePiquetage.AutreTechniqueForageHorizontal)
                     && string.IsNullOrWhiteSpace(vm.MarquagePiquetage.AutreTechniqueForageVertical)
                     && string.IsNullOrWhiteSpace(vm.MarquagePiquetage.AutreTechniquePose)
                     && string.IsNullOrWhiteSpace(vm.MarquagePiquetage.AutreTechniqueTFE))
                vm.AnyAutreTechniqueSaisie = false;
        }

        static void SetTempFromAutre(MarquagePiquetageViewModel vm)
        {
            // A nature not listed in the switch leaves TemporaryAutreTechnique unchanged.
            switch (vm.NatureSelected)
            {
                case TypeNatureTravauxEnum.ForageHorizontal:
                    vm.TemporaryAutreTechnique = vm.MarquagePiquetage.AutreTechniqueForageHorizontal;
                    break;
                case TypeNatureTravauxEnum.ForageVertical:
                    vm.TemporaryAutreTechnique = vm.MarquagePiquetage.AutreTechniqueForageVertical;
                    break;
                case TypeNatureTravauxEnum.Pose:
                    vm.TemporaryAutreTechnique = vm.MarquagePiquetage.AutreTechniquePose;
                    break;
                case TypeNatureTravauxEnum.TFE:
                    vm.TemporaryAutreTechnique = vm.MarquagePiquetage.AutreTechniqueTFE;
                    break;
                case TypeNatureTravauxEnum.Autre:
                    vm.TemporaryAutreTechnique = vm.MarquagePiquetage.AutreTechniqueAutre;
                    break;
            } 
        }
    }
}

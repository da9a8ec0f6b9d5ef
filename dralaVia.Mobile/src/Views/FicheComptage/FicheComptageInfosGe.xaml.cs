/*
 * Xamarin.Forms page for the general-information part of a counting sheet: it binds to the sheet
 * view model's InformationsGenerales, validates three fields and moves on to task selection. Field
 * change handlers re-run the matching validation. The validate button runs all three checks, sets
 * up the OrganeCoupure display from the chosen operation and intervention types, then pushes
 * FicheComptageSelectionTaches. TapLock blocks repeated taps.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.ViewModels.FicheComptage;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FicheComptageInfosGe : ContentPageBase
	{
		private readonly FicheComptageViewModel _fcVm;
		private bool _tapLock;

		public override bool TapLock
		{
			get => _tapLock;
			protected set
			{
				// PropertyChanged is raised only on a real change, so setting the same value twice
				// does nothing.
				if (_tapLock == value) return;

				_tapLock = value;
				OnPropertyChanged(nameof(TapLock));
			}
		}

		public FicheComptageInfosGe(FicheComptageViewModel fcVm)
		{
			if (fcVm == null) return;
			_fcVm = fcVm;
			BindingContext = _fcVm.InformationsGenerales;

			InitializeComponent();

			Title.Text = _fcVm.TitleFc;
			SubTitle.Text = _fcVm.TitleAffaire;

			MessageBoxContainer = MessageBox;
			FormPanelContainer = FormPanel;
		}

		private async void Valider_OnClicked(object sender, System.EventArgs e)
		{
			// A tap that arrives while a previous one is still being handled is ignored until the
			// lock is released at the end.
			if (TapLock) return;
			
			TapLock = true;

			// The animation is started without waiting, so it runs alongside validation and
			// navigation, and is awaited before the lock is released.
			Task animation = AnimationHelper.TapButtonAnimation(sender);

			// On valide tous les champs avant de pouvoir naviguer
			if(AllFieldsValid())
			{
				((OrganeCoupureViewModel)_fcVm.OrganeCoupure).SetDisplayCcpi(_fcVm.
					InformationsGenerales.TypeOperation,
					_fcVm.InformationsGenerales.TypeIntervention);

				await Navigation.PushAsync(new FicheComptageSelectionTaches(_fcVm));
			}
			
			await animation;

			TapLock = false;
		}
		
		private void NumeroPDL_OnValueChanged(object sender)
		{
			ValidateNumeroPdl();
		}

		private void TypeOperation_OnValueChanged(object sender)
		{
			ValidateTypeOperation();
		}

		private void BpNatureBranchement_OnPropertyChanged(object sender)
		{
			// The value is copied from the bound sub-model onto the parent view model because
			// ValidateBpNatureBranchement reads it from there.
			_fcVm.BpNatureBranchement = ((InformationsGeneralesViewModel) BindingContext).BpNatureBranchement;
			ValidateBpNatureBranchement();
		}

		private List<string> ValidateNumeroPdl()
		{
			var errorMessages = new List<string>();
			
			// An entry with the same PDL number but a different key counts as a duplicate: with
			// {5, "123"} in the list and IdComptage 7, "123" is rejected; with IdComptage 5 it is
			// the sheet's own entry.
			if (_fcVm?.NumPdlFcList != null && _fcVm.NumPdlFcList.Any
				    (a => a.Value == _fcVm.InformationsGenerales.NumeroPdl
				          && a.Key != _fcVm.IdComptage))
			{
				errorMessages.Add("Numéro de PDL déjà utilisé");
			}

			return FicheComptageValidationHelper.ValidateProperty<string>(NumeroPdlElement, 
					_ => _fcVm.InformationsGenerales.NumeroPdl, _fcVm, 
					(IInformationGeneraleViewModel)BindingContext, errorMessages).ToList();
		}

		private List<string> ValidateTypeOperation()
		{
			return FicheComptageValidationHelper.ValidateProperty<TypeOperation>(TypeOperationElement,
				_ => _fcVm.InformationsGenerales.TypeOperation, _fcVm, (IInformationGeneraleViewModel)BindingContext, null).ToList();
		}

		private List<string> ValidateBpNatureBranchement()
		{
			return FicheComptageValidationHelper.ValidateProperty<TypeBpNatureBranchementEnum>(
				BpNatureBranchementElement, _fcVm, _ => _.BpNatureBranchement).ToList();
		}
		
		private bool AllFieldsValid()
		{
			// The && stops at the first field that fails, so later fields are not validated on
			// that tap.
			return ValidateNumeroPdl().IsNullOrEmpty()
			       && ValidateTypeOperation().IsNullOrEmpty()
			       && ValidateBpNatureBranchement().IsNullOrEmpty();
		}
	}
}

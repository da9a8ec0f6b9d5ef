/*
 * Code-behind for a modal popup where a deposed meter is entered step by step through a
 * CompteurDeposeViewModel bound to the page, starting at Etape1. When a field changes, its handler
 * refreshes the values that depend on it and then calls StepIsValid again for that field's step.
 * On validation, the entered meter is handed to the parent FicheComptageViewModel. The popup
 * closes only if the parent accepts the DeposeCompteur task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.FicheComptage;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FicheComptageDeposeCompteur : PopupPageFicheComptage
	{
		private readonly FicheComptageViewModel _fcVm;
		private readonly CompteurDeposeViewModel _comptDeposeVm;

		/// <summary>
		/// Backing field for TapLock; the setter raises a change notification only when the value
		/// actually differs.
		/// </summary>
		bool btapLock;
		public override bool TapLock
		{
			get { return btapLock; }
			protected set
			{
				if (btapLock != value)
				{
					btapLock = value;
					OnPropertyChanged(nameof(TapLock));
				}
			}
		}
		
		public FicheComptageDeposeCompteur(FicheComptageViewModel fcVm, ICompteur compteur)
		{
			// With a null fcVm the constructor returns before creating the view model, setting
			// BindingContext or calling InitializeComponent.
			if (fcVm == null)
			{
				return;
			}

			_fcVm = fcVm;
			_comptDeposeVm = new CompteurDeposeViewModel(compteur, _fcVm.FicheComptageService.GetTypesCompteurs(),
				_fcVm.InformationsGenerales.TypeOperation, _fcVm.InformationsGenerales.TypeIntervention)
			{
				CurrentStep = FormStep.Etape1
			};
			_comptDeposeVm.ScanAlert += async (s, e) => await InvalidScanAlert(s, e);
			BindingContext = _comptDeposeVm;
			InitializeComponent();
		}

		protected override bool StepIsValid(FormStep etape)
		{
			// Steps without a case below, such as Etape1, leave errors null.
			List<string> errors = null;
			bool isCem = _comptDeposeVm.IsCEM;

			// check les erreurs de l'UI pour passer à l'étape suivante
			switch (etape)
			{
				case FormStep.Etape2:
					errors = FicheComptageValidationHelper.ValidateProperty(TechnologieElement,
						_ => _comptDeposeVm.Technologie, _fcVm, (ICompteurDeposeViewModel)BindingContext).ToList();

					break;

				// CEM meters are checked on Matricule alone. Other meters are checked on both
				// Identifiant and IdentifiantCle, with the second error list appended so that an
				// error in either one counts.
				case FormStep.Etape3:
					if (isCem)
					{
						errors = FicheComptageValidationHelper.ValidateProperty(MatriculeElement,
							_ => _comptDeposeVm.Matricule, _fcVm, (ICompteurDeposeViewModel)BindingContext).ToList();
					}
					else
					{
						errors = FicheComptageValidationHelper.ValidateProperty(IdentifiantElement,
							_ => _comptDeposeVm.Identifiant, _fcVm, (ICompteurDeposeViewModel)BindingContext).ToList();
						errors.AddRange(FicheComptageValidationHelper.ValidateProperty(IdentifiantCleElement,
							_ => _comptDeposeVm.IdentifiantCle, _fcVm, (ICompteurDeposeViewModel)BindingContext).ToList());
					}

					break;

				case FormStep.Etape4:

					errors = FicheComptageValidationHelper.ValidateProperty(TypeCompteurElement,
						_ => _comptDeposeVm.TypeCompteurId, _fcVm, (ICompteurDeposeViewModel)BindingContext).ToList();

					break;

				// Linky meters are checked on GrilleDistributeur, other meters on OptionTarifaire.
				case FormStep.Etape5:

					errors = _comptDeposeVm.IsLinky
						? FicheComptageValidationHelper.ValidateProperty(GrilleDistributeurElement,
							_ => _comptDeposeVm.GrilleDistributeur, _fcVm, (ICompteurDeposeViewModel)BindingContext).ToList()
						: FicheComptageValidationHelper.ValidateProperty(OptionTarifaireElement,
							_ => _comptDeposeVm.OptionTarifaire, _fcVm, (ICompteurDeposeViewModel)BindingContext).ToList();
					
					break;
			}

			return errors.IsNullOrEmpty();
		}
		
		protected override async void Valider_OnClicked(object sender, EventArgs e, Task animation)
		{
			// TapLock ignores further taps while the awaits below are pending; it is released at
			// the end whether or not the popup closes.
			if(TapLock)
				return;
			TapLock = true;

			// The constructor name is taken from the selected type's Subtitle, or is empty when no
			// type is selected.
			_comptDeposeVm.ConstructeurNom =
				_comptDeposeVm.SelectedTypeCompteur?.Subtitle ?? string.Empty;
			_comptDeposeVm.CompteurDepose.Index = new Index(_comptDeposeVm.Index);
			_comptDeposeVm.CompteurDepose.IsModified = true;
			// Init receives a list holding only this meter, with a factory building a view model
			// for it, before UpdateCompteursFromVm is called on the parent.
			_fcVm.CompteurDeposesViewModel.Init(new List<Compteur> {(Compteur)_comptDeposeVm.CompteurDepose},
				c => new CompteurDeposeViewModel(c, _fcVm.InformationsGenerales.TypeOperation,
					_fcVm.InformationsGenerales.TypeIntervention));
			_fcVm.UpdateCompteursFromVm(); 

			await animation;

			// If the parent rejects the DeposeCompteur task, the popup stays open for correction.
			if (_fcVm.ValidateAndUpdateTaskState(TypeTachesAEffectuer.DeposeCompteur))
			{
				await Navigation.PopModalAsync();
			}

			TapLock = false;
		}

		private void Technologie_OnValueChanged(object sender)
		{
			// A technology change resets the meter type list, the default option or grid, and the
			// last step before step 2 is checked again.
			_comptDeposeVm.SetTypeCompteurList();
			_comptDeposeVm.SetDefaultOptionOrGrilleFromTechnoChange();
			_comptDeposeVm.SetLastStepFromTechno();
			StepIsValid(FormStep.Etape2);
		}

		private void Matricule_OnValueChanged(object sender)
		{
			StepIsValid(FormStep.Etape3);
		}

		private void Identifiant_OnValueChanged(object sender)
		{
			// Identifier changes also rebuild the meter type list.
			_comptDeposeVm.SetTypeCompteurList();
			StepIsValid(FormStep.Etape3);
		}

		private void IdentifiantCle_OnValueChanged(object sender)
		{
			StepIsValid(FormStep.Etape3);
		}

		private void TypeCompteur_OnValueChanged(object sender)
		{
			StepIsValid(FormStep.Etape4);
		}

		private void GrilleDistributeur_OnValueChanged(object sender)
		{
			// The index is set again from the chosen grid before step 5 is rechecked; the option
			// handler below does the same.
			_comptDeposeVm.SetIndexFromGrilleOrOption();
			StepIsValid(FormStep.Etape5);
		}

		private void OptionTarifaire_OnValueChanged(object sender)
		{
			_comptDeposeVm.SetIndexFromGrilleOrOption();
			StepIsValid(FormStep.Etape5);
		}

		private void SetRawScannedIdentifiant(object sender, string e)
		{
			// The raw scanned text goes unchanged to the view model.
			_comptDeposeVm.ApplyScanResult(e);
		}
	}
}

/*
 * Drives a multi-step editing page for the OrganeCoupure part of a fiche comptage. The constructor
 * binds the page to the OrganeCoupure sub-view-model held by the shared FicheComptageViewModel,
 * creating it if needed. StepIsValid checks the single field that belongs to each of steps 2 to 4
 * through FicheComptageValidationHelper, and each field's value-changed handler re-runs that
 * check. On validation, the page pushes the edits into the model and closes only if the task state
 * validates; TapLock stops repeated taps from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.FicheComptage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace dralaVia.Mobile.Views.FicheComptage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class FicheComptageOrganeCoupure
	{
	    private readonly FicheComptageViewModel _fcVm;
	    private readonly OrganeCoupureViewModel _organeCoupureVm;
	    /// <summary>
	    /// Backing field for TapLock; the setter raises a change notification only when the value
	    /// actually changes.
	    /// </summary>
	    private bool _tapLock;

	    public override bool TapLock
	    {
	        get { return _tapLock; }
	        protected set
	        {
	            if (_tapLock == value) return;
	            _tapLock = value;
	            OnPropertyChanged();
	        }
	    }

	    public FicheComptageOrganeCoupure(FicheComptageViewModel fcVm)
	    {
	        // With a null argument the page returns early, leaving the view-models, the binding
	        // context and the XAML elements unset.
	        if (fcVm == null)
	            return;

	        _fcVm             = fcVm;
	        // An existing OrganeCoupure view-model is reused; otherwise a new one is stored on the
	        // parent, so later openings get the same instance.
	        _organeCoupureVm  = (OrganeCoupureViewModel) (_fcVm.OrganeCoupure ?? (_fcVm.OrganeCoupure = new OrganeCoupureViewModel()));
	        // Every opening restarts at Etape1, whatever step was reached before.
	        _organeCoupureVm.CurrentStep = FormStep.Etape1;
	        BindingContext    = _organeCoupureVm;

	        InitializeComponent();
	    }

	    protected override bool StepIsValid(FormStep etape)
	    {
	        List<string> result;

	        switch (etape)
	        {
	            case FormStep.Etape2:
	                result =
	                    FicheComptageValidationHelper.ValidateProperty(NbreFilsElement,
	                            _ => _organeCoupureVm.NbreFils,
	                            _fcVm,
	                            this.BindingContext as IOrganeCoupureViewModel)
	                        .ToList();
	                break;

	            case FormStep.Etape3:
	                result =
	                    FicheComptageValidationHelper.ValidateProperty(CoupurePlusAccesssibleElement,
	                            _ => _organeCoupureVm.CoupurePlusAccesssible,
	                            _fcVm,
	                            this.BindingContext as IOrganeCoupureViewModel)
	                        .ToList();
	                break;

	            case FormStep.Etape4:
	                result =
	                    FicheComptageValidationHelper.ValidateProperty(EmplacementCcpiElement,
	                            _ => _organeCoupureVm.EmplacementCcpi,
	                            _fcVm,
	                            this.BindingContext as IOrganeCoupureViewModel)
	                        .ToList();
	                break;

	            default:
	                return true;
	        }

	        // The step is valid only when no messages come back; any step outside 2 to 4 passes
	        // through the default case.
	        return result.IsNullOrEmpty();
	    }

	    protected override async void Valider_OnClicked(object sender, EventArgs e, Task animation)
	    {
	        if (TapLock)
	            return;

	        TapLock = true;

	        ((OrganeCoupure) _organeCoupureVm.OrganeCoupure).IsModified = true;
	        // The item is marked modified and copied from the view-model before the task state is
	        // checked.
	        _fcVm.UpdateOrganeCoupureFromVm();

	        // When validation fails the modal stays open so the user can correct the fields.
	        if (_fcVm.ValidateAndUpdateTaskState(TypeTachesAEffectuer.OrganeCoupure))
	            await Navigation.PopModalAsync();

	        await animation;
	        // The lock is released only after the animation finishes, whether or not the page was
	        // closed.
	        TapLock = false;
	    }

	    private void NbreFils_OnValueChanged(Object sender)
	    {
	        // The boolean result is discarded; the call is made for what ValidateProperty does
	        // with the element.
	        StepIsValid(FormStep.Etape2);
	    }

	    private void CoupurePlusAccesssible_OnValueChanged(Object sender)
	    {
	        StepIsValid(FormStep.Etape3);
	    }

	    private void EmplacementCcpi_OnValueChanged(Object sender)
	    {
	        StepIsValid(FormStep.Etape4);
	    }

	}
}

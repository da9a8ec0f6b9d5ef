using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using belvaRix.Contracts.Service.FicheComptage;
using dralaVia.Mobile.ViewModels.FicheComptage;

namespace dralaVia.Mobile.Helpers.Specific
{
	/// <summary>
	/// Extension methods that run one section's validation through the sheet's validation service
	/// and pass the errors to the sender's error manager.
	/// </summary>
	public static class FicheComptageValidationHelper
	{
		public static IList<string> ValidateProperty<TProperty>(this object sender, Expression<Func<IInformationGeneraleViewModel, TProperty>> expression,
			FicheComptageViewModel vm, IInformationGeneraleViewModel infosGeVm, List<string> errors = null)
		{
			// Errors already supplied by the caller skip the service call; they are still reported
			// and returned.
			errors ??= new List<string>();

			if (!errors.Any())
			{
				errors.AddRange(vm.FicheComptageValidationService.IsValidInformationGeneral(vm, infosGeVm, expression));
			}

			// Called even when the list is empty, so earlier errors on the sender can be cleared.
			ValidationHelper.CallErrorManager(sender, errors);

			return errors;
		}

		public static IList<string> ValidateProperty<TProperty>(this object sender, Expression<Func<IDisjoncteurPoseViewModel, TProperty>> expression, FicheComptageViewModel vm, IDisjoncteurPoseViewModel disjPoseVm)
		{
			var errors = vm.FicheComptageValidationService.IsValidDisjoncteurPose(vm, disjPoseVm, expression);
			ValidationHelper.CallErrorManager(sender, errors);
			return errors;
		}

		public static IList<string> ValidateProperty<TProperty>(this object sender, Expression<Func<IDisjoncteurDeposeViewModel, TProperty>> expression, FicheComptageViewModel vm, IDisjoncteurDeposeViewModel disjDeposeVm)
		{
			var errors = vm.FicheComptageValidationService.IsValidDisjoncteurDepose(vm, disjDeposeVm, expression);
			ValidationHelper.CallErrorManager(sender, errors);
			return errors;
		}

		public static IList<string> ValidateProperty<TProperty>(this object sender, Expression<Func<ICompteurPoseViewModel, TProperty>> expression, FicheComptageViewModel vm, ICompteurPoseViewModel compteurPoseVm)
		{
			var errors = vm.FicheComptageValidationService.IsValidCompteurPose(vm, compteurPoseVm, expression);
			ValidationHelper.CallErrorManager(sender, errors);
			return errors;
		}

		public static IList<string> ValidateProperty<TProperty>(this object sender, Expression<Func<ICompteurDeposeViewModel, TProperty>> expression, FicheComptageViewModel vm, ICompteurDeposeViewModel compteurDeposeVm)
		{
			var errors = vm.FicheComptageValidationService.IsValidCompteurDepose(vm, compteurDeposeVm, expression);
			ValidationHelper.CallErrorManager(sender, errors);
			return errors;
		}

		public static IList<string> ValidateProperty<TProperty>(this object sender, Expression<Func<IOrganeCoupureViewModel, TProperty>> expression, FicheComptageViewModel vm, IOrganeCoupureViewModel organeCoupureVm)
		{
			var errors = vm.FicheComptageValidationService.IsValidOrganeCoupure(vm, organeCoupureVm, expression);
			ValidationHelper.CallErrorManager(sender, errors);
			return errors;
		}

		public static IList<string> ValidateProperty<TProperty>(this object sender, Expression<Func<IConsuelViewModel, TProperty>> expression, FicheComptageViewModel vm, IConsuelViewModel consuelVm)
		{
			var errors = vm.FicheComptageValidationService.IsValidConsuel(vm, consuelVm, expression);
			ValidationHelper.CallErrorManager(sender, errors);
			return errors;
		}

		public static IList<string> ValidateProperty<TProperty>(this object sender, FicheComptageViewModel vm, Expression<Func<IFicheComptageViewModel, TProperty>> expression)
		{
			var errors = vm.FicheComptageValidationService.IsValidElementTechnique(vm, expression);
			ValidationHelper.CallErrorManager(sender, errors);
			return errors;
		}

		/// <summary>
		/// True when the function returns a null or empty error list.
		/// </summary>
		public static bool Validate(FicheComptageViewModel vm, Func<FicheComptageViewModel, IList<string>> validationFunc)
		{
			return validationFunc(vm).IsNullOrEmpty();
		}
	}
}

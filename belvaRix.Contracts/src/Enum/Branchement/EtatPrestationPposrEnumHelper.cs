/*
 * Permission checks keyed on a service's state. Some use switch allow-lists, so a new state is
 * refused until it is added. Others negate `IsOneOf` over listed states, so a new state is
 * permitted until it is excluded. Two static lists give the states hidden in general and those
 * visible on mobile.
 */
using belvaRix.Contracts.Extensions;
using System.Collections.Generic;

namespace belvaRix.Contracts.Enum.Branchement
{
	public static class EtatPrestationPposrEnumHelper
	{
		public const string KeyMet = "Met";
		public const string KeySei = "Sei";

		/// <summary>
		/// Allows only `A`, `EC` and `RE`, the same three states as `ListVisibleStatusMobile`.
		/// </summary>
		public static bool IsEtatAllowForModify(this EtatPrestationPposrEnum etat) => etat switch
		{
			EtatPrestationPposrEnum.A
			or EtatPrestationPposrEnum.EC
			or EtatPrestationPposrEnum.RE => true,
			_ => false,
		};

		/// <summary>
		/// Same as the modify check but without `A`.
		/// </summary>
		public static bool IsEtatAllowForSubmit(this EtatPrestationPposrEnum etat) => etat switch
		{
			EtatPrestationPposrEnum.EC
			or EtatPrestationPposrEnum.RE => true,
			_ => false,
		};

		public static bool IsEtatAllowForRefusSubmission(this EtatPrestationPposrEnum etat) => etat switch
		{
			EtatPrestationPposrEnum.EV
			or EtatPrestationPposrEnum.AV => true,
			_ => false,
		};

		/// <summary>
		/// Blocks `EA`, `TV`, `R` and `AB`. Unlike `IsEtatAllowForAddDocPJ`, it still allows `AA`.
		/// </summary>
		public static bool IsEtatAllowForAddDocPJFix(this EtatPrestationPposrEnum etat) => !etat.IsOneOf(
			EtatPrestationPposrEnum.EA,
			EtatPrestationPposrEnum.TV,
			EtatPrestationPposrEnum.R,
			EtatPrestationPposrEnum.AB);

		public static bool IsEtatAllowForAddDocPJ(this EtatPrestationPposrEnum etat) => !etat.IsOneOf(
			EtatPrestationPposrEnum.EA,
			EtatPrestationPposrEnum.TV,
			EtatPrestationPposrEnum.AA,
			EtatPrestationPposrEnum.R,
			EtatPrestationPposrEnum.AB);

		public static bool IsEtatAllowForTravauxCommandes(this EtatPrestationPposrEnum etat) => etat switch
		{
			EtatPrestationPposrEnum.EV
			or EtatPrestationPposrEnum.AV
			or EtatPrestationPposrEnum.V
			or EtatPrestationPposrEnum.TV => true,
			_ => false,
		};

		/// <summary>
		/// Blocks six states, including `C`, the only hidden state.
		/// </summary>
		public static bool IsEtatAllowForEditPreAttachement(this EtatPrestationPposrEnum etat) => !etat.IsOneOf(
			EtatPrestationPposrEnum.AA,
			EtatPrestationPposrEnum.AB,
			EtatPrestationPposrEnum.EA,
			EtatPrestationPposrEnum.C,
			EtatPrestationPposrEnum.R,
			EtatPrestationPposrEnum.TV);

		/// <summary>
		/// Exposed as `IReadOnlyList`, but backed by an array. A caller casting back to the array
		/// could change its contents.
		/// </summary>
		public static readonly IReadOnlyList<EtatPrestationPposrEnum> ListHiddenStats = new EtatPrestationPposrEnum[]
		{
			EtatPrestationPposrEnum.C
		};

		public static readonly IReadOnlyList<EtatPrestationPposrEnum> ListVisibleStatusMobile = new EtatPrestationPposrEnum[]
		{
			EtatPrestationPposrEnum.A,
			EtatPrestationPposrEnum.EC,
			EtatPrestationPposrEnum.RE,
		};
	}
}

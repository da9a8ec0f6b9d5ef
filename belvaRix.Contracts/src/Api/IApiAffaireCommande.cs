/*
 * Interface over an order's scalar columns. `ApiAffaireCommande` adds the master version,
 * amendments, document lists and `DocumentCount`, none of which are declared here.
 */
namespace belvaRix.Contracts.Api
{
	using belvaRix.Contracts.Enum;

	public interface IApiAffaireCommande
	{
		#region Colonnes

		int WorkflowEtapeId { get; set; }

		string NumCommande { get; set; }

		string OGEDNumCommande { get; set; }

		string Entreprise { get; set; }

		TypeStatutAffaireCommandeEnum TypeStatutAffaireCommande { get; set; }

		string StatusLabel { get; set; }

		string StatusLabel2 { get; set; }

		#endregion
	}
}

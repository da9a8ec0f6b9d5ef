/*
 * Interface over the fields of one order version. Its implementation
 * `ApiAffaireCommandHistoDetail` adds the `DocAvenant` document, which this interface leaves out.
 */
using belvaRix.Contracts.Enum;
using System;

namespace belvaRix.Contracts.Api
{
	public interface IApiAffaireCommandHistoDetail
	{
		int Id { get; set; }
		DateTime Created { get; set; }
		int NumAvenant { get; set; }
		string VersionBrute { get; set; }
		string Version { get; set; }
		TypeStatutAffaireCommandeEnum Statut { get; set; }
		string NniValideur { get; set; }
		string SignataireSolrenor { get; set; }
		string SignataireFournisseur { get; set; }
		string DateSignature { get; set; }
		decimal MontantCommande { get; set; }
		string OgedDateDebut { get; set; }
		string OgedDateFin { get; set; }
		string AjoutePar { get; set; }
		string DateAjoutDoc { get; set; }
	}
}

/*
 * Serializable contract for one version of an order: the master or one of its amendments, as
 * `ApiAffaireCommande` uses it. It carries status, validator, signatories, amount, date strings
 * and one attached document. The `Order` values fix the serialized member sequence.
 */
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;
using System;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	[DataContract]
	public class ApiAffaireCommandHistoDetail : IApiAffaireCommandHistoDetail
	{
		[DataMember(Order = 1)]
		public int Id { get; set; }
		[DataMember(Order = 2)]
		public DateTime Created { get; set; }
		[DataMember(Order = 3)]
		public int NumAvenant { get; set; }
		[DataMember(Order = 4)]
		public string VersionBrute { get; set; }
		[DataMember(Order = 5)]
		public string Version { get; set; }

		[DataMember(Order = 6)]
		public TypeStatutAffaireCommandeEnum Statut { get; set; }

		[DataMember(Order = 7)]
		public string NniValideur { get; set; }
		[DataMember(Order = 8)]
		public string SignataireSolrenor { get; set; }
		[DataMember(Order = 9)]
		public string SignataireFournisseur { get; set; }
		/// <summary>
		/// Only `Created` is a `DateTime`. This date and the later date fields are strings that
		/// pass through in whatever format the producer wrote them.
		/// </summary>
		[DataMember(Order = 10)]
		public string DateSignature { get; set; }

		[DataMember(Order = 11)]
		public decimal MontantCommande { get; set; }

		[DataMember(Order = 12)]
		public string OgedDateDebut { get; set; }
		[DataMember(Order = 13)]
		public string OgedDateFin { get; set; }

		/// <summary>
		/// This is the only member that `IApiAffaireCommandHistoDetail` does not declare.
		/// </summary>
		[DataMember(Order = 14)]
		public ApiGedDocument DocAvenant { get; set; }

		[DataMember(Order = 15)]
		public string AjoutePar { get; set; }
		[DataMember(Order = 16)]
		public string DateAjoutDoc { get; set; }
	}
}

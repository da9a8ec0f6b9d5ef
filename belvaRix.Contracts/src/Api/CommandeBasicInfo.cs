/*
 * Serializable summary of one order for listings. It covers designation, company, numbers,
 * signature state, validator, amendment number, optional dates and amount, status and source.
 * Dates are nullable `DateTime`s here, unlike the string dates in `ApiAffaireCommandHistoDetail`.
 */
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.AffaireCommande;
using belvaRix.Contracts.Interfaces;
using System;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	[DataContract]
	public class CommandeBasicInfo : ICommandeBasicInfo
	{
		[DataMember(Order = 1)]
		public string Designation { get; set; }

		[DataMember(Order = 2)]
		public string Entreprise { get; set; }

		[DataMember(Order = 3)]
		public string NumeroCommande { get; set; }

		[DataMember(Order = 4)]
		public string NumeroMarche { get; set; }

		[DataMember(Order = 5)]
		public string SignStatus { get; set; }

		[DataMember(Order = 6)]
		public string TypeCommande { get; set; }

		[DataMember(Order = 7)]
		public string ValideurNNI { get; set; }

		[DataMember(Order = 8)]
		public string ValideurName { get; set; }

		[DataMember(Order = 9)]
		public int NumeroAvenant { get; set; }

		[DataMember(Order = 10)]
		public DateTime? DateDebut { get; set; }

		[DataMember(Order = 11)]
		public DateTime? DateFin { get; set; }

		[DataMember(Order = 12)]
		public TypeStatutAffaireCommandeEnum TypeStatutAffaireCommande { get; set; }

		[DataMember(Order = 13)]
		public TypeSourceCommandeEnum SourceCommande { get; set; }

		[DataMember(Order = 14)]
		public bool WithRcDemat { get; set; }

		/// <summary>
		/// Nullable, so a missing amount is distinct from 0.
		/// </summary>
		[DataMember(Order = 15)]
		public decimal? MontantCommande { get; set; }

		[DataMember(Order = 16)]
		public int Id { get; set; }

		/// <summary>
		/// Excluded from the contract, so a value set here is lost after serialization.
		/// `ApiRelevesContradictoiresInfoResult.CommandeReceipt` is the serialized counterpart.
		/// </summary>
		[IgnoreDataMember]
		public decimal? CommandReceipt { get; set; }
	}
}

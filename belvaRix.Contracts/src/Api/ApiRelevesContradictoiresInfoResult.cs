/*
 * Result wrapper for one order's contradictory statements, with an optional receipt amount. Only
 * the id constructor creates the list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	[DataContract]
	public class ApiRelevesContradictoiresInfoResult
	{
		[DataMember(Order = 1)]
		public int IdCommande { get; set; }

		/// <summary>
		/// Nullable, so "no receipt" is distinct from a receipt of 0.
		/// </summary>
		[DataMember(Order = 2)]
		public decimal? CommandeReceipt { get; set; }

		[DataMember(Order = 3)]
		public IList<RelevesContradictoiresBasicInfo> RelevesContradictoiresInfos { get; set; }

		/// <summary>
		/// `RelevesContradictoiresInfos` stays null with this constructor.
		/// </summary>
		public ApiRelevesContradictoiresInfoResult()
		{
		}

		public ApiRelevesContradictoiresInfoResult(int idCommande)
		{
			IdCommande = idCommande;
			RelevesContradictoiresInfos = new List<RelevesContradictoiresBasicInfo>();
		}
	}
}

/*
 * Result wrapper pairing a case id with its full order views. Only the id constructor creates the
 * list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	[DataContract]
	public class ApiCommandesResult
	{
		[DataMember(Order = 1)]
		public int AffaireId { get; set; }

		[DataMember(Order = 2)]
		public List<ApiAffaireCommande> Commandes { get; set; }

		/// <summary>
		/// `Commandes` stays null here. Callers using this constructor must assign it before
		/// adding.
		/// </summary>
		public ApiCommandesResult()
		{
		}

		public ApiCommandesResult(int affaireId)
		{
			AffaireId = affaireId;
			Commandes = new List<ApiAffaireCommande>();
		}
	}
}

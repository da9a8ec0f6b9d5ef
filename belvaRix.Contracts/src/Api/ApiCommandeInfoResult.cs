/*
 * Result wrapper that pairs a case id with its orders' basic info. Only the id constructor creates
 * the list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	[DataContract]
	public class ApiCommandeInfoResult
	{
		[DataMember(Order = 1)]
		public int AffaireId { get; set; }

		[DataMember(Order = 2)]
		public List<CommandeBasicInfo> CommandesInfos { get; set; }

		/// <summary>
		/// Used by deserialization. `CommandesInfos` stays null until set.
		/// </summary>
		public ApiCommandeInfoResult()
		{
		}

		public ApiCommandeInfoResult(int affaireId)
		{
			AffaireId = affaireId;
			CommandesInfos = new List<CommandeBasicInfo>();
		}
	}
}

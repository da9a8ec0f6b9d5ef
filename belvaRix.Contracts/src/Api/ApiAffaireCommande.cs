/*
 * Serializable view of one order. It holds the order's identifiers, company, status and labels,
 * its master version and amendments, and three lists of attached documents. `DocumentCount` totals
 * them for display or paging.
 */
namespace belvaRix.Contracts.Api
{
	using belvaRix.Contracts.Enum;
	using belvaRix.Contracts.Interfaces;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	[DataContract]
	public class ApiAffaireCommande : IApiAffaireCommande
	{
		[DataMember(Order = 1)]
		public int WorkflowEtapeId { get; set; }
		[DataMember(Order = 2)]
		public string NumCommande { get; set; }
		[DataMember(Order = 3)]
		public string OGEDNumCommande { get; set; }
		[DataMember(Order = 4)]
		public string Entreprise { get; set; }
		[DataMember(Order = 5)]
		public TypeStatutAffaireCommandeEnum TypeStatutAffaireCommande { get; set; }
		[DataMember(Order = 6)]
		public ApiAffaireCommandHistoDetail MasterCommande { get; set; }
		[DataMember(Order = 7)]
		public string StatusLabel { get; set; }
		[DataMember(Order = 8)]
		public string StatusLabel2 { get; set; }

		[DataMember(Order = 9)]
		public IList<ApiAffaireCommandHistoDetail> Avenants { get; set; }
		[DataMember(Order = 10)]
		public IList<ApiGedDocument> CommandListReleveVierge { get; set; }
		[DataMember(Order = 11)]
		public IList<ApiGedDocument> CommandListReleveContradictoireSigne { get; set; }
		[DataMember(Order = 12)]
		public IList<ApiGedDocument> CommandListFSS { get; set; }

		/// <summary>
		/// Adds the four list counts plus a fixed 1, whether or not `MasterCommande` is set. All
		/// four lists must be non-null, or `.Count` throws. Example: 2 amendments, 1 blank
		/// statement, 0 signed statements and 3 FSS documents give 2+1+0+3+1 = 7.
		/// </summary>
		public int DocumentCount()
		{
			return Avenants.Count + CommandListReleveVierge.Count + CommandListReleveContradictoireSigne.Count + CommandListFSS.Count + 1;
		}
	}
}

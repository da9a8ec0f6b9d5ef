/*
 * Serializable parameters for a destination-point lookup: an id, two direction and mode flags, a
 * company and free search text. No member sets `Order`.
 */
using belvaRix.Contracts.Api.Parameters;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	[DataContract]
	public class PointDestinataireLookupParameters : IPointDestinataireLookupParameters
	{
		[DataMember]
		public int Id { get; set; }

		[DataMember]
		public bool IsEchangeCarto { get; set; }

		[DataMember]
		public bool IsInterneVersExterne { get; set; }

		[DataMember]
		public string Entreprise { get; set; }

		[DataMember]
		public string Search { get; set; }
	}
}

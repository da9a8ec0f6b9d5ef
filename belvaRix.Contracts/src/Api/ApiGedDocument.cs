using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	/// <summary>
	/// Document ged -> affaire relation
	/// </summary>
	[DataContract]
	public class ApiGedDocument : belvaRix.Contracts.Interfaces.IApiGedDocument
	{
		/// <summary>
		/// Ged document ID
		/// </summary>
		[DataMember(Order = 1)]
		public int Id { get; set; }
		/// <summary>
		/// related entity Id
		/// </summary>
		[DataMember(Order = 2)]
		public int FkId { get; set; }
		/// <summary>
		/// Ged Document name
		/// </summary>
		[DataMember(Order = 3)]
		public string Value { get; set; }
	}
}

/*
 * Serializable result row for a case. Equality, hashing and `ToString` all reduce to `AffaireId`,
 * so two rows with the same id but different names count as one in sets and dictionaries.
 */
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Api
{
	[DataContract]
	public class ApiAffaireCompteGestionResult : Interfaces.IApiAffaireCompteGestionResult
	{
		#region Colonnes

		[DataMember(Order = 1)]
		public string NumeroIEP { get; set; }

		[DataMember(Order = 2)]
		public int AffaireId { get; set; }

		[DataMember(Order = 3)]
		public string NomCA { get; set; }

		[DataMember(Order = 4)]
		public string NomRIP { get; set; }

		[DataMember(Order = 5)]
		public int FkIdTypeDossier { get; set; }

		#endregion

		public override string ToString()
		{
			return AffaireId.ToString();
		}

		public override bool Equals(object obj)
		{
			// The type pattern rejects null and other types before the ids are compared.
			if (!(obj is ApiAffaireCompteGestionResult comparedObj))
			{
				return false;
			}

			return AffaireId == comparedObj.AffaireId;
		}

		public override int GetHashCode()
		{
			return AffaireId.GetHashCode();
		}
	}
}

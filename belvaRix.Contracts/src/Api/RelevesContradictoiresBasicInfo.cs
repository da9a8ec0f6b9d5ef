/*
 * Plain summary of one contradictory statement: id, number, creation date, optional validation
 * date, and separate statement and FSS statuses. Unlike its neighbours, it has no serialization
 * attributes.
 */
using belvaRix.Contracts.Enum.AffaireCommande;
using belvaRix.Contracts.Interfaces;
using System;

namespace belvaRix.Contracts.Api
{
	public class RelevesContradictoiresBasicInfo : IRelevesContradictoiresBasicInfo
	{
		public int Id { get; set; }

		public string NumeroRc { get; set; }

		public DateTime Created { get; set; }

		public DateTime? Validated { get; set; }

		public TypeStatutAffaireCommandeRCEnum Status { get; set; }

		public TypeStatutAffaireCommandeFSSEnum StatusFss { get; set; }
	}
}

/*
 * Reads and replaces the RC info rows tied to one commande id, and stores that commande's receipt
 * on its AffaireCommandesInfos row. AddOrUpdateReleveContradictoire removes the old rows, adds the
 * new ones and sets the receipt, then saves all of it in one SaveChanges.
 */
using System.Linq;
using belvaRix.Contracts.Api;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;

namespace dralaVia.Mobile.Core.Repositories
{
	public class RelevesContradictoiresRepository
		: RepositoryBase
	{
		public RelevesContradictoiresRepository(ApplicationDbContext dbContext) : base(dbContext)
		{
		}

		public ApiRelevesContradictoiresInfoResult GetRelevesContradictoiresInfo(int commandeId)
		{
			ApiRelevesContradictoiresInfoResult result;
			lock (RepositoryLock)
			{
				// The first ToList loads the rows, so ToRelevesContradictoiresBasicInfo runs in
				// memory. A commande with no rows yields an empty list.
				result = new ApiRelevesContradictoiresInfoResult(commandeId)
				{
					RelevesContradictoiresInfos = Context.AffaireCommandesRcInfos
						.Where(_ => _.CommandeId == commandeId)
						.ToList()
						.Select(b => b.ToRelevesContradictoiresBasicInfo())
						.ToList()
				};
			}

			return result;
		}

		public void AddOrUpdateReleveContradictoire(ApiRelevesContradictoiresInfoResult rcResult)
		{
			lock (RepositoryLock)
			{
				Context.AffaireCommandesRcInfos.RemoveRange(_ => _.CommandeId == rcResult.IdCommande);
				Context.AffaireCommandesRcInfos.AddRange(rcResult.RelevesContradictoiresInfos
					.Select(b => new Table_AffaireCommandeRcInfo(b, rcResult.IdCommande)));

				var found = Context.AffaireCommandesInfos.FirstOrDefault(_ => _.CommandeId == rcResult.IdCommande);
				// With no matching commande info row, the receipt is not stored, but the RC rows
				// are still replaced.
				if (found != null)
				{
					found.CommandReceipt = rcResult.CommandeReceipt;
					Context.AffaireCommandesInfos.Update(found);
				}

				Context.SaveChanges();
			}
		}
	}
}

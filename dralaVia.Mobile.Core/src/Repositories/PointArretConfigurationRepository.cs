/*
 * Stores the configuration rows of one affaire as a set. AllByIdAffaire reads them back as
 * PrestationMailResolverResult objects. FullInsertOrUpdate replaces the whole set by deleting
 * every row of the affaire and then adding the given list. DeleteByIdAffaire saves on its own, so
 * the delete and the insert are two separate SaveChanges calls, each under RepositoryLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;

namespace dralaVia.Mobile.Core.Repositories
{
	public class PointArretConfigurationRepository
		:
		RepositoryBase
	{
		public PointArretConfigurationRepository(ApplicationDbContext dbContext)
			: base(dbContext)
		{
		}

		public IReadOnlyList<IPrestationMailResolverResult> AllByIdAffaire(int id)
		{
			lock (RepositoryLock)
			{
				// The first ToArray runs the query, so the wrapping Select works on loaded rows
				// while the lock is still held.
				return Context.PointArretConfigurations
					.Where(_ => _.FkIdAffaire == id)
					.ToArray()
					.Select(b => new PrestationMailResolverResult(b))
					.ToArray();
			}
		}

		public int DeleteByIdAffaire(int id)
		{
			lock (RepositoryLock)
			{
				var result = Context.PointArretConfigurations.RemoveRange(_ => _.FkIdAffaire == id);
				Context.SaveChanges();
				return result;
			}
		}

		public IEnumerable<T> FullInsertOrUpdate<T>(int id, IEnumerable<T> list)
			where T : IPrestationMailResolverResult
		{
			if (list == null)
			{
				throw new ArgumentNullException(nameof(list));
			}

			DeleteByIdAffaire(id);
			// Enumerates the input only once, so the rows added are the same elements that are
			// returned.
			var theList = list as T[] ?? list.ToArray();
			lock (RepositoryLock)
			{
				foreach (var el in theList)
				{
					// FkIdAffaire always comes from id, whatever the element carries.
					Context.PointArretConfigurations.Add(new Table_PointArretConfiguration(el) { FkIdAffaire = id});
				}

				Context.SaveChanges();
			}

			return theList;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.Echanges;
using belvaRix.Contracts.Model.EchangeInformation;
using dralaVia.EfCore;
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;

namespace dralaVia.Mobile.Core.Repositories
{
	public class PointArretRepository
		:
		RepositoryBase
	{
		public PointArretRepository(ApplicationDbContext dbContext)
			: base(dbContext)
		{
		}

		public EchangePointArret OneById(int id)
		{
			lock (RepositoryLock)
			{
				var found = Context.EchangePointArrets.FirstOrDefault(_ => _.Id == id);
				return found == null ? null : new EchangePointArret((IEchangePointArret)found);
			}
		}

		public IEnumerable<EchangePointArret> AllPendingNew()
		{
			lock (RepositoryLock)
			{
				// Rows are read inside the lock; the conversion runs lazily when the caller
				// enumerates.
				return Context.EchangePointArrets.Where(_ => _.SyncStatus == SyncStatus.PendingNew)
					.ToArray()
					.Select(b => new EchangePointArret(b));
			}
		}

		public IEnumerable<EchangePointArret> AllPendingModified()
		{
			lock (RepositoryLock)
			{
				return Context.EchangePointArrets.Where(_ => _.SyncStatus == SyncStatus.PendingModified)
					.ToArray()
					.Select(b => new EchangePointArret(b));
			}
		}

		public IReadOnlyList<EchangePointArret> AllByIdAffaire(int fkIdAffaire)
		{
			lock (RepositoryLock)
			{
				var found = Context.EchangePointArrets.Where(_ => _.IdAffaire == fkIdAffaire)
					.OrderByDescending(_ => _.Id)
					.ToArray();
				return BuildPointsArrets(found);
			}
		}

		/// <summary>
		///     Insert or update a point arret
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="pa">
		///     The message to Insert or update
		/// </param>
		/// <exception cref="ArgumentNullException">
		///     message cannot be null
		/// </exception>
		/// <returns>The resulting entity of type <see typeparam="T"></see></returns>
		public T FullInsertOrUpdate<T>(T pa) where T : IEchangePointArret
		{
			// Error checking
			if (pa == null)
			{
				throw new ArgumentNullException(nameof(pa));
			}

			// A local edit not yet synced wins over incoming data: the incoming item is returned
			// unchanged and nothing is written.
			if (HasPendingModification(pa))
			{
				return pa;
			}

			return FullForceInsertOrUpdate(pa);
		}

		/// <summary>
		///     Insert or update a point arret regardless of status
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="pa">
		///     The message to Insert or update
		/// </param>
		/// <exception cref="ArgumentNullException">
		///     message cannot be null
		/// </exception>
		/// <returns>The resulting entity of type <see typeparam="T"></see></returns>
		public T FullForceInsertOrUpdate<T>(T pa) where T : IEchangePointArret
		{
			// Error checking
			if (pa == null)
			{
				throw new ArgumentNullException(nameof(pa));
			}

			// Store to db
			DeleteById(pa.Id);
			lock (RepositoryLock)
			{
				// A table entity is added as is; any other implementation is copied into a new
				// table row.
				Context.EchangePointArrets.Add(pa as Table_EchangePointArret ?? new Table_EchangePointArret(pa));
				Context.SaveChanges();
			}

			return pa;
		}

		public T UpdateReponse<T>(T pointArret)
			where T : IEchangePointArret
		{
			var id = pointArret.Id;
			lock (RepositoryLock)
			{
				var found = Context.EchangePointArrets.FirstOrDefault(_ => _.Id == id);
				if (found != null)
				{
					found.Reponse = pointArret.Reponse;
					// Marks the row for upload; a missing id is silently ignored and the argument
					// is still returned.
					found.SyncStatus = SyncStatus.PendingModified;
					Context.EchangePointArrets.Update(found);
					Context.SaveChanges();
				}
			}

			return pointArret;
		}

		/// <summary>
		///     Delete a message by id
		/// </summary>
		/// <param name="id">
		///     Message id you want to delete
		/// </param>
		/// <returns>The amount of messages deleted</returns>
		public int DeleteById(int id)
		{
			lock (RepositoryLock)
			{
				var result = Context.EchangePointArrets.RemoveRange(_ => _.Id == id);
				Context.SaveChanges();
				return result;
			}
		}


		public int DeleteByIdAffaire(int id)
		{
			lock (RepositoryLock)
			{
				var result = Context.EchangePointArrets.RemoveRange(_ => _.IdAffaire == id);
				Context.SaveChanges();
				return result;
			}
		}

		/// <summary>
		/// Negative ids are reserved for rows created locally: with -3 as the lowest, the next is
		/// -4.
		/// </summary>
		public int NextFreeLocalOnlyId()
		{
			try
			{
				lock (RepositoryLock)
				{
					// Min over no rows throws, which the catch turns into -1.
					return Context.EchangePointArrets.Where(_ => _.Id < 0)
						.Min(_ => _.Id) - 1;
				}
			}
			catch (InvalidOperationException)
			{
				// this system does not do a min(id) over an empty table
				// instead, it throws an exception, so we must pass this case
				// we do so by returning -1 (first available id)
			}

			return -1;
		}

		private IReadOnlyList<EchangePointArret> BuildPointsArrets(IEnumerable<Table_EchangePointArret> found)
		{
			var result = new List<EchangePointArret>();
			foreach (var row in found)
			{
				result.Add(new EchangePointArret(row));
			}

			return result;
		}

		public virtual bool HasPendingModification<T>(T incoming) where T : IEchangePointArret
		{
			if (incoming == null)
			{
				return false;
			}

			var id = incoming.Id;
			lock (RepositoryLock)
			{
				var existing = Context.EchangePointArrets.FirstOrDefault(_ => _.Id == id);
				if (existing == null)
				{
					return false;
				}
				
				// PendingNew always blocks an overwrite. PendingModified blocks it only when the
				// incoming answer is blank but a local answer exists, so a filled local answer is
				// not wiped; any other status allows the overwrite.
				switch (existing.SyncStatus)
				{
					case SyncStatus.PendingModified:
                        return string.IsNullOrWhiteSpace(incoming.Reponse) && !string.IsNullOrWhiteSpace(existing.Reponse);
                        case SyncStatus.PendingNew:
						return true;
				}
			}

			return false;
		}

		public IReadOnlyList<EchangePointArret> GetAllPointArret()
		{
			lock (RepositoryLock)
			{
				var found = Context.EchangePointArrets.ToArray();

				return BuildPointsArrets(found);
			}
		}
	}
}

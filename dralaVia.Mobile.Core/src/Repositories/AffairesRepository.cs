/*
 * Reads and writes project records ("affaires") in the shared database context, together with
 * their intervenant and interlocuteur child rows, which are linked by FkIdAffaire. Each public
 * method does its context work under RepositoryLock from the base class, so calls from different
 * threads are serialised on the one Context. Some reads return the stored rows as they are. Others
 * pass each row through FillAffaire, which builds a domain Affaire with its child lists loaded.
 * Writes either replace an affaire and all its children in a single SaveChanges, or change one
 * column through UpdateAffaireAndCommit, which returns 0 for an unknown id.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

using dralaVia.EfCore;

using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Extensions;
using dralaVia.Mobile.Core.Repositories.Base;

using IAffaire = belvaRix.Contracts.Interfaces.IAffaire;

namespace dralaVia.Mobile.Core.Repositories
{
	public class AffairesRepository : RepositoryBase
	{
		public AffairesRepository( ApplicationDbContext context ) : base(context)
		{
		}

		#region READ

		/// <summary>
		/// Rows go out as stored, without the FillAffaire step that loads child rows. Use OneById
		/// or ManyById when the intervenant and interlocuteur lists are needed.
		/// </summary>
		public IReadOnlyList<IAffaire> All()
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.ToList();
			}
		}

		public IReadOnlyList<int> AllIds()
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires
					.Select(x => x.Id)
					.ToList();
			}
		}

		public IReadOnlyList<IAffaire> AllWithFileSyncActive()
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.Where(_ => _.FileSyncActive).ToList();
			}
		}

		public IAffaire OneById( int id )
		{
			lock ( RepositoryLock )
			{
				var affaire = Context.Affaires.FirstOrDefault(_ => _.Id == id);

				if ( affaire == null )
					return null;

				return FillAffaire(affaire);
			}
		}

		/// <summary>
		/// If no id matches, this returns null, not an empty sequence, so callers must check for
		/// null. Each match costs two more queries in FillAffaire: five ids cost ten child queries.
		/// </summary>
		public IEnumerable<IAffaire> ManyById( int[] ids )
		{
			lock ( RepositoryLock )
			{
				var affaires = Context.Affaires.Where(_ => ids.Contains(_.Id)).ToArray();

				if ( affaires == null || !affaires.Any() )
					return null;

				return affaires.Select(FillAffaire).ToArray();
			}
		}

		public IAffaire OneByNumber( string affaireNumber )
		{
			lock ( RepositoryLock )
			{
				// ReSharper disable once StringCompareToIsCultureSpecific
				var affaire = Context.Affaires.FirstOrDefault(_ => _.NumAffaire == affaireNumber);

				// Matching is exact equality on NumAffaire. The result is null when no row has
				// that number.
				return affaire == null ? null : FillAffaire(affaire);
			}
		}

		/// <summary>
		/// Makes two queries keyed on affaire.Id and wraps the row in an Affaire. It then appends
		/// the converted child rows. It takes no lock of its own, so it must be called only from
		/// code that already holds RepositoryLock.
		/// </summary>
		Affaire FillAffaire( Table_Affaire affaire )
		{
			var us = Context.IntervenantsAffaire.Where(_ => _.FkIdAffaire == affaire.Id).ToArray();
			var ics = Context.Interlocuteurs.Where(_ => _.FkIdAffaire == affaire.Id).ToArray();

			var a = new Affaire( affaire );
			a.IntervenantsAffaire.AddRange(us.Select(b => new IntervenantAffaire(b)));
			a.InterlocuteursAffaire.AddRange(ics.Select(x => x.ToInterlocuteurAffaire()));

			return a;
		}

		public int TouchLastAccess( int id )
		{
			// Stamps the current UTC time. If the id is unknown, this returns 0 and nothing is
			// written.
			return UpdateAffaireAndCommit(id, x => x.LastAccess = DateTime.UtcNow);
		}

		#endregion


		#region UPDATE

		#endregion


		#region DELETE

		public int DeleteById( int id )
		{
			lock ( RepositoryLock )
			{
				// The result adds the two removal counts, intervenants first. For example, three
				// intervenant rows plus the affaire row give 4.
				int count =
					Context.IntervenantsAffaire.RemoveRange(_ => _.FkIdAffaire == id) +
					Context.Affaires.RemoveRange(_ => _.Id == id);

				Context.SaveChanges();

				return count;
			}
		}

		#endregion


		#region CREATE

		/// <summary>
		/// Upserts by aff.Id. It updates the row if it exists and otherwise adds a new one. All
		/// child rows for that id are then replaced wholesale, and everything is committed with one
		/// SaveChanges. The same aff instance is returned. A null aff throws before the lock is
		/// taken.
		/// </summary>
		public T FullInsertOrUpdate<T>( T aff ) where T : IAffaire
		{
			if ( aff == null )
				throw new ArgumentNullException(nameof(aff));

			// The caller's id is used both to look up the affaire and as the foreign key for the
			// new child rows.
			var fkIdAffaire = aff.Id;

			lock ( RepositoryLock )
			{
				var mergeAff = Context.Affaires.FirstOrDefault(_ => _.Id == fkIdAffaire);

				if ( mergeAff == null )
				{
					var newAff = new Table_Affaire(aff);
					Context.Affaires.Add(newAff);
				}
				else
				{
					mergeAff.UpdateFrom(aff);
				}

				// remove old
				Context.IntervenantsAffaire.RemoveRange(_ => _.FkIdAffaire == fkIdAffaire);
				// Old children are removed before the new ones are added. Without this, a resent
				// affaire would gain duplicate intervenants and interlocuteurs.
				Context.Interlocuteurs.RemoveRange(_ => _.FkIdAffaire == fkIdAffaire);

				// If aff has a null child list, nothing is inserted for it, so that kind of child
				// ends up empty after the removal above.
				InsertIntervenants(aff, fkIdAffaire);
				InsertInterlocuteurs(aff, fkIdAffaire);

				Context.SaveChanges();

				return aff;
			}
		}

		/// <summary>
		/// Maps each intervenant to a table row whose FkIdAffaire is set to the given id. A null
		/// list adds nothing.
		/// </summary>
		void InsertIntervenants<T>( T aff, int fkIdAffaire ) where T : IAffaire
		{
			var us = aff.IntervenantsAffaire?.Select(b => new Table_AffaireIntervenant(b) { FkIdAffaire = fkIdAffaire })
				?.ToArray();

			if ( us != null )
				Context.IntervenantsAffaire.AddRange(us);
		}

		/// <summary>
		/// Like InsertIntervenants, except the foreign key goes to the Table_Interlocuteur
		/// constructor instead of an initializer.
		/// </summary>
		void InsertInterlocuteurs<T>( T aff, int fkIdAffaire ) where T : IAffaire
		{
			var ics = aff.InterlocuteursAffaire?.Select(b => new Table_Interlocuteur(b, fkIdAffaire))
						  ?.ToArray();
			if ( ics != null )
				Context.Interlocuteurs.AddRange(ics);
		}

		#endregion


		#region OTHER

		/// <summary>
		/// Both coordinates are set inside one update action, so they are committed together.
		/// </summary>
		public int UpdatePosition( int id, double lat, double lng )
		{
			return UpdateAffaireAndCommit(id,
				x =>
				{
					x.Lat = lat;
					x.Lng = lng;
				});
		}

		public int AutoSyncEnabledSet( int id, bool enable )
		{
			return UpdateAffaireAndCommit(id, x => { x.FileSyncActive = enable; });
		}

		/// <summary>
		/// Returns null for an unknown id, so callers can tell "no such affaire" apart from a
		/// stored false.
		/// </summary>
		public bool? AutoSyncEnabledGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.FileSyncActive;
			}
		}

		public DateTime? LastAccessById( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastAccess;
			}
		}


		public int LastSyncSet( int id, DateTime dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastSync = dt);
		}

		/// <summary>
		/// Uses raw SQL on CoordinationSecuriteFile instead of tracked entities. The positional ?
		/// placeholders are bound in order: dt first, then idAffaire. The result is whatever
		/// Context.Execute reports.
		/// </summary>
		public int LastCoordFilesSyncSet( int idAffaire, DateTime dt )
		{
			lock ( RepositoryLock )
			{
				const string cmd = @"UPDATE CoordinationSecuriteFile SET LastSync = ? WHERE IdAffaire = ?";

				return Context.Execute(cmd, dt, idAffaire);
			}
		}

		#region LastControleChantier...

		/// <summary>
		/// Like the other sync-date getters, this returns null both when the id is unknown and when
		/// the timestamp was never set.
		/// </summary>
		public DateTime? LastControleChantierSyncGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastControleChantierSync;
			}
		}

		public int LastControleChantierSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastControleChantierSync = dt);
		}

		public DateTime? LastControleChantierResolutionSyncGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastResolutionControlesChantierSync;
			}
		}

		public int LastControleChantierResolutionSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastResolutionControlesChantierSync = dt);
		}

		#endregion

		#region LastMarquagePicquetage

		public DateTime? LastMarquagePiquetageSyncGet( int idAffaire )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == idAffaire)
					?.LastMarquagePiquetageSync;
			}
		}

		public int LastMarquagePiquetageSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastMarquagePiquetageSync = dt);
		}
		#region LastFicheComptage

		public DateTime? LastFicheComptageSyncGet( int idAffaire )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == idAffaire)
					?.LastFicheComptageSync;
			}
		}

		public int LastFicheComptageSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastFicheComptageSync = dt);
		}


		#endregion
		#endregion

		#region LastPointArret...

		public DateTime? LastPointArretSyncGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastPointArretSync;
			}
		}

		public int LastPointArretSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastPointArretSync = dt);
		}


		public DateTime? LastPointArretResolutionSyncGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastResolutionPointArretSync;
			}
		}

		public int LastPointArretResolutionSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastResolutionPointArretSync = dt);
		}

		#endregion

		#region LastContactsUrgence...

		public DateTime? LastContactsSyncGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastContactsSync;
			}
		}

		public int LastContactsSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastContactsSync = dt);
		}


		public DateTime? LastContactsResolutionSyncGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastResolutionContactsSync;
			}
		}

		public int LastContactsResolutionSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastResolutionContactsSync = dt);
		}

		#endregion

		#region LastAffaireEtape...

		public DateTime? LastAffaireEtapeSyncGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastAffaireEtapeSync;
			}
		}

		/// <summary>
		/// Follows the same find, assign and SaveChanges steps as UpdateAffaireAndCommit, but
		/// written inline. It returns 0 for an unknown id.
		/// </summary>
		public int LastAffaireEtapeSyncSet( int id, DateTime? dt )
		{
			lock ( RepositoryLock )
			{
				var aff = Context.Affaires.FirstOrDefault(x => x.Id == id);

				if ( aff == null )
					return 0;

				aff.LastAffaireEtapeSync = dt;
				return Context.SaveChanges();
			}
		}

		#endregion

		#region LastFilesSync

		public DateTime? LastFilesSyncGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastAffaireFilesSync;
			}
		}

		public int LastFilesSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastAffaireFilesSync = dt);
		}

		#endregion

		#region HELPER FUNCS

		/// <summary>
		/// Shared by the single-column setters. It looks up the row, applies the action to the
		/// tracked entity and commits. It returns 0 without saving when the id is unknown, and
		/// otherwise the SaveChanges result. It takes the lock itself, so delegating setters need
		/// none. Because a C# lock is re-entrant, it can also be called from code already holding
		/// RepositoryLock.
		/// </summary>
		int UpdateAffaireAndCommit( int id, Action<Table_Affaire> updateAction )
		{
			lock ( RepositoryLock )
			{
				var affaire = Context.Affaires.FirstOrDefault(x => x.Id == id);

				if ( affaire == null )
					return 0;

				updateAction.Invoke(affaire);

				return Context.SaveChanges();
			}
		}

		#endregion

		#region NOTES Synchro

		/// <summary>
		/// Reads the note sync timestamp. It returns null for an unknown id or an unset value.
		/// </summary>
		public DateTime? LastNoteSyncGet( int id )
		{
			lock ( RepositoryLock )
			{
				return Context.Affaires.FirstOrDefault(_ => _.Id == id)
					?.LastNoteSync;
			}
		}

		public int LastNoteSyncSet( int id, DateTime? dt )
		{
			return UpdateAffaireAndCommit(id, x => x.LastNoteSync = dt);
		}

		#endregion

		#endregion
	}
}

/*
 * Defines the Entity Framework Core context that stores the mobile app's data in a local SQLite
 * file. The file path is resolved through the injected file service when EF configures the
 * context. The model adds lookup indexes, and the DbSet properties expose the tables. Building an
 * instance applies pending migrations at once, so callers get an up-to-date schema without extra
 * steps. The helper methods re-run migrations, drop the database, or send raw SQL straight to
 * SQLite, outside the change tracker; two of them are serialized by a per-instance lock.
 */
using dralaVia.Mobile.Core.Database.Tables;
using dralaVia.Mobile.Core.Database.Tables.Externe;
using dralaVia.Mobile.Core.Database.Tables.FicheComptage;
using System;

using dralaVia.Mobile.Core.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace dralaVia.EfCore
{
	public sealed class ApplicationDbContext : DbContext
	{
		/// <summary>
		/// Taken by Execute and DeleteAllAndCommit. Because it is an instance field, it only orders
		/// calls made on the same context object; RemoveRangeWithQuery does not take it.
		/// </summary>
		private readonly object _lock = new object();

		/// <summary>
		/// Used only by OnConfiguring to find where the database file lives.
		/// </summary>
		private readonly IFileService _fileService;

		public ApplicationDbContext(IFileService fileService)
		{
			_fileService = fileService;

			// Migrate makes EF configure the context, which calls OnConfiguring and reads
			// _fileService, so the assignment above must come first. It creates the file if absent
			// and applies pending migrations synchronously on every construction.
			Database.Migrate();
		}

		protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
		{
			// The file name is fixed, so every instance opens the same database file and sees the
			// same data.
			var dbFilePath = _fileService.GetFolderPath("dbv2.dat");
			// The path is appended to the connection string as is, without quoting.
			optionsBuilder.UseSqlite("Filename=" + dbFilePath);
		}


		/// <summary>
		/// Each HasIndex call without IsUnique adds a non-unique single-column index that speeds
		/// lookups by a parent id. Any change here alters the EF model, so the schema only follows
		/// once a matching migration exists.
		/// </summary>
		protected override void OnModelCreating(ModelBuilder modelBuilder)
		{

			modelBuilder.Entity<Table_ControleChantier>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_ControleChantier>().HasIndex(b => b.AuthorId);
			modelBuilder.Entity<Table_GammeControleQuestion>().HasIndex(b => b.FkIdGamme);
			modelBuilder.Entity<Table_ControleChantierReponse>().HasIndex(b => b.FkIdControle);
			modelBuilder.Entity<Table_ControleChantierConfiguration>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_AffaireIntervenant>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_EtapeWorkflow>().HasIndex(b => b.FkIdWorkflowGroupe);
			modelBuilder.Entity<Table_AffaireEtape>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_EtapeWorkflowFichierAttendu>().HasIndex(b => b.FkIdWorkflow);
			// Two HasIndex calls on one entity give two separate indexes, not one composite index
			// over both columns.
			modelBuilder.Entity<Table_AffaireFile>().HasIndex(b => b.AffaireId);
			modelBuilder.Entity<Table_AffaireFile>().HasIndex(b => b.EtapeId);
			modelBuilder.Entity<Table_EchangePointArret>().HasIndex(b => b.IdAffaire);
			modelBuilder.Entity<Table_EchangePointArret>().HasIndex(b => b.IdEtape);
			modelBuilder.Entity<Table_Contacts>().HasIndex(b => b.DestinataireId);
			modelBuilder.Entity<Table_Contacts>().HasIndex(b => b.AuthorId);
			modelBuilder.Entity<Table_Contacts>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_PieceJointe>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_PieceJointe>().HasIndex(b => b.FkIdEchange);
			modelBuilder.Entity<Table_PieceJointe>().HasIndex(b => b.FkIdControleReponse);
			modelBuilder.Entity<Table_PieceJointe>().HasIndex(b => b.FkIdNote);
			modelBuilder.Entity<Table_PieceJointe>().HasIndex(b => b.FkIdAutresContraintesICP);
			modelBuilder.Entity<Table_PieceJointe>().HasIndex(b => b.FkIdConsistancesICP);
			modelBuilder.Entity<Table_PieceJointe>().HasIndex(b => b.FkIdRisqueICP);
			modelBuilder.Entity<Table_PieceJointe>().HasIndex(b => b.FkIdRisqueFAR);
			// The only unique index in the model: saving two rows with the same Id fails when the
			// change is written.
			modelBuilder.Entity<Table_OgedDocument>().HasIndex(b => b.Id).IsUnique();
			modelBuilder.Entity<Table_AffaireNotes>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_Interlocuteur>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_ContactConfiguration>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_PointArretConfiguration>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_AttestationAchevementTravaux>().HasIndex(b => b.FkIdAffaire);
			modelBuilder.Entity<Table_AttestationAchevementTravauxFile>().HasIndex(b => b.FkIdAAT);
			modelBuilder.Entity<Table_AttestationAchevementTravauxFile>().HasIndex(b => b.EtapeId);
			modelBuilder.Entity<Table_AffaireWorkflowConfiguration>().HasIndex(b => b.AffaireId);
			modelBuilder.Entity<Table_AffaireWorkflowConfigurationMail>().HasIndex(b => b.AffaireId);
			modelBuilder.Entity<Table_AffaireWorkflowConfigurationMail>().HasIndex(b => b.WorkflowEtapeId);
			modelBuilder.Entity<Table_AffaireWorkflowConfigurationMail>().HasIndex(b => b.AffaireEtapeId);
			modelBuilder.Entity<Table_AffaireWorkflowConfigurationMail>().HasIndex(b => b.EtapeActionPossibleId); 
			modelBuilder.Entity<Table_MarquagePiquetageFile>().HasIndex(b => b.FkIdMarquagePiquetage);
			modelBuilder.Entity<Table_MarquagePiquetageFile>().HasIndex(b => b.EtapeId);
			modelBuilder.Entity<Table_AffaireCommande>().HasIndex(c => c.AffaireId);
			modelBuilder.Entity<Table_AffaireCommande>().HasIndex(c => c.WorkflowEtapeId);
			modelBuilder.Entity<Table_AffaireCommande>().HasIndex(c => c.NumCommande);
			modelBuilder.Entity<Table_AffaireCommandHistoDetail>().HasIndex(c => c.AffaireId);
			modelBuilder.Entity<Table_AffaireCommandHistoDetail>().HasIndex(c => c.NumCommande);
			modelBuilder.Entity<Table_CommandeFile>().HasIndex(c => c.AffaireId);
			modelBuilder.Entity<Table_CommandeFile>().HasIndex(c => c.EtapeId);
		}

		#region DB V1

		/// <summary>
		/// EF takes entity types from these properties as well as from the entities named in
		/// OnModelCreating; the regions only group the sets in source.
		/// </summary>
		public DbSet<Table_GammeControle> GammesControles { get; set; }

		public DbSet<Table_ControleChantier> ControlesChantiers { get; set; }

		public DbSet<Table_GammeControleQuestion> GammesControlesQuestions { get; set; }

		public DbSet<Table_ControleChantierReponse> ControlesChantiersReponses { get; set; }

		public DbSet<Table_ControleChantierConfiguration> ControleChantierConfiguration { get; set; }

		public DbSet<Table_InspectionCommunePrealable> InspectionCommunePrealables { get; set; }

		public DbSet<Table_TypeSousCategorieRisque> TypeSousCategorieRisques { get; set; }

		public DbSet<Table_TypeCategorieRisque> TypeCategorieRisques { get; set; }

		public DbSet<Table_FicheAnalyseRisques> FichesAnalyseRisques { get; set; }

		public DbSet<Table_IntervenantICP> IntervenantsICP { get; set; }

		public DbSet<Table_IntervenantFAR> IntervenantsFAR { get; set; }

		public DbSet<Table_PhasePlanningICP> PhasesPlanningICP { get; set; }

		public DbSet<Table_RisqueICP> RisquesICP { get; set; }

		public DbSet<Table_RisqueFAR> RisquesFAR { get; set; }

		public DbSet<Table_MesurePreventionICP> MesuresPreventionICP { get; set; }

		public DbSet<Table_MesurePreventionFAR> MesuresPreventionFAR { get; set; }

		public DbSet<Table_CoordinationSecuriteFile> CoordinationSecuriteFile { get; set; }
		#endregion DB V1

		#region DB V2

		/// <summary>
		/// Sets added with the second schema; they share the same file and migration history as the
		/// ones above.
		/// </summary>
		public DbSet<Table_Affaire> Affaires { get; set; }

		public DbSet<Table_AffaireIntervenant> IntervenantsAffaire { get; set; }

		public DbSet<Table_EtapeWorkflow> EtapeWorkflows { get; set; }

		public DbSet<Table_AffaireEtape> AffaireEtapes { get; set; }

		public DbSet<Table_EtapeWorkflowFichierAttendu> EtapeWorkflowFichierAttendus { get; set; }

		public DbSet<Table_AffaireFile> AffaireFiles { get; set; }

		public DbSet<Table_EchangePointArret> EchangePointArrets { get; set; }

		public DbSet<Table_PieceJointe> PiecesJointes { get; set; }

		public DbSet<Table_OgedDocument> OgedDocuments { get; set; }

		public DbSet<Table_PointArretConfiguration> PointArretConfigurations { get; set; }

		public DbSet<Table_Contacts> Contacts { get; set; }

		public DbSet<Table_ContactConfiguration> ContactConfigurations { get; set; }

		public DbSet<Table_PendingDownload> PendingDownloads { get; set; }

		public DbSet<Table_AffaireNotes> AffaireNotes { get; set; }

		public DbSet<Table_Interlocuteur> Interlocuteurs { get; set; }

		public DbSet<Table_MarquagePiquetage> MarquagesPiquetages { get; set; }

		public DbSet<Table_ExploitantReseau> ExploitantsReseau { get; set; }

		public DbSet<Table_AttestationMarquagePiquetage> AttestationsMarquagePiquetage { get; set; }

		public DbSet<Table_AttestationAchevementTravaux> AttestationsAchevementTravaux { get; set; }

		public DbSet<Table_AttestationAchevementTravauxFile> AttestationAchevementTravauxFiles { get; set; }

		public DbSet<Table_AffaireWorkflowConfiguration> AffaireWorkflowConfigurations { get; set; }
		
		public DbSet<Table_AffaireWorkflowConfigurationMail> AffaireWorkflowConfigurationMails { get; set; }
		
		public DbSet<Table_MarquagePiquetageFile> MarquagePiquetageFiles { get; set; }

		public DbSet<Table_AffaireCompteGestion> AffairesCompteGestion { get; set; }

		public DbSet<Table_PrestationJalon> PrestationJalons { get; set; }

		public DbSet<Table_AffairePartial> AffairesPartial { get; set; }

		#region Table_Prestation

		public DbSet<Table_Prestation> Prestations { get; set; }

		#endregion Table_Prestation

		#region Table_FicheComptage

		public DbSet<Table_FicheComptageInformationsGenerales> InformationsGenerales { get; set; }

		public DbSet<Table_FicheComptage> FichesComptage { get; set; }

		public DbSet<Table_FicheComptageCompteur> Compteurs { get; set; }

		public DbSet<Table_FicheComptageIndex> FicheComptageIndex { get; set; }

		public DbSet<Table_FicheComptageDisjoncteur> Disjoncteurs { get; set; }

		public DbSet<Table_FicheComptageOrganeCoupure> OrganesCoupure { get; set; }

		public DbSet<Table_FicheComptageConsuel> Consuels { get; set; }

		public DbSet<Table_TypeCompteur> TypesCompteurs { get; set; }

		public DbSet<Table_ConstructeurDisjoncteur> ConstructeursDisjoncteurs { get; set; }

		#endregion Table_FicheComptage

		public DbSet<Table_AffaireCommande> AffaireCommandes { get; set; }

		public DbSet<Table_AffaireCommandHistoDetail> AffaireCommandHistoDetail { get; set; }

		public DbSet<Table_CommandeFile> CommandeFiles { get; set; }
		#region Table_CoWM
		public DbSet<Table_AffaireCommandeInfo> AffaireCommandesInfos { get; set; }

		public DbSet<Table_AffaireCommandeRcInfo> AffaireCommandesRcInfos { get; set; }
		#endregion

		#endregion DB V2

		#region methods

		/// <summary>
		/// The constructor has already migrated, so on a fresh instance this does nothing. After
		/// DeleteData it recreates the file and the full schema.
		/// </summary>
		public void InitializeData()
		{
			Database.Migrate();
		}

		/// <summary>
		/// Deletes the database file itself and ignores the returned flag. Every context shares
		/// that file, so the schema is gone for all of them until InitializeData or a new instance
		/// runs Migrate.
		/// </summary>
		public void DeleteData()
		{
			Database.EnsureDeleted();
		}

		/// <summary>
		/// Example: "UPDATE T SET a = ? WHERE id = ?" with args 5 and 7 becomes "UPDATE T SET a =
		/// {0} WHERE id = {1}", with 5 and 7 sent as parameters. Every ? is rewritten, including
		/// one inside a quoted SQL literal, and the number of args must match the number of ?
		/// marks.
		/// </summary>
		public int Execute(string query, params object[] args)
		{
			lock (_lock)
			{
				// The args fill the query's ? placeholders, in order, as SQL parameters (each ? is
				// numbered into the {0}, {1}… form that ExecuteSqlRaw reads). The return value is
				// the number of rows affected. This runs outside the change tracker, so entities
				// this context already loaded do not reflect the change.
				var index = 0;
				// index is local to each call, so numbering restarts at 0 each time and follows
				// the order in which the regex finds the matches.
				return Database.ExecuteSqlRaw(System.Text.RegularExpressions.Regex.Replace(query, @"\?", _ => "{" + index++ + "}"), args);
			}
		}

		[Obsolete("XY 04/05/2020 suite à point technique, consensus : ne plus utiliser car ne travaille pas sur le contexte et peut créer des problèmes selon l'utilisation qui en est faite")]
		public int DeleteAllAndCommit<T>()
		{
			lock (_lock)
			{
				// The table name comes from the EF model, so it follows whatever mapping T has.
				// FindEntityType returns null for a type the model does not map, and then this
				// line throws.
				var tableName = Model.FindEntityType(typeof(T)).GetTableName();
				// Runs immediately without SaveChanges and returns the number of rows deleted.
				// Entities already tracked for T stay in memory as if they still existed.
				return Database.ExecuteSqlRaw("DELETE FROM " + tableName);
			}
		}

		[Obsolete("XY 04/05/2020 suite à point technique, consensus : ne plus utiliser car ne travaille pas sur le contexte et peut créer des problèmes selon l'utilisation qui en est faite")]
		public void RemoveRangeWithQuery<T>(string columnName, int id) where T : class
		{
			// Resolved the same way as in DeleteAllAndCommit, so T must be a mapped entity type.
			var tableName = Model.FindEntityType(typeof(T)).GetTableName();
			// columnName is pasted in verbatim and must be the real column name; id is an int, so
			// it is written as a plain number. For a table named Contacts, with "FkIdAffaire" and
			// 12, the SQL is "DELETE FROM Contacts WHERE FkIdAffaire = 12". The count of deleted
			// rows is discarded.
			Database.ExecuteSqlRaw("DELETE FROM " + tableName + " WHERE " + columnName + " = " + id);
		}
		#endregion methods

	}
}

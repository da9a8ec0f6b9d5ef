/*
 * Stores a risk analysis sheet (FicheAnalyseRisques) as a local row with sync state, approval
 * status and a link to a prevention plan. The copy constructor takes only the scalar values of the
 * source. The lists of intervenants, risks and attachments are excluded from mapping: the first
 * two are never assigned, and the attachment list is always empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table(TableName)]
	public class Table_FicheAnalyseRisques : IFicheAnalyseRisques
	{
		public const string TableName = "FicheAnalyseRisques";
		public Table_FicheAnalyseRisques() {}

		/// <summary>
		/// Copies the sync state, dates, approval fields and FkIdPlanPrevention. Intervenants,
		/// Risks and attachments are not copied.
		/// </summary>
		public Table_FicheAnalyseRisques(IFicheAnalyseRisques other)
		{
			Id = other.Id;
			SyncStatus = other.SyncStatus;
			LastSync = other.LastSync;
			Modified = other.Modified;
			Author = other.Author;
			ConsistanceTravaux = other.ConsistanceTravaux;
			IsBrouillon = other.IsBrouillon;
			DateFAR = other.DateFAR;
			TypeSegmentTravaux = other.TypeSegmentTravaux;
			Synthese = other.Synthese;
			LuEtApprouve = other.LuEtApprouve;
			LuEtApprouvePar = other.LuEtApprouvePar;
			LuEtApprouveQuand = other.LuEtApprouveQuand;
			FkIdPlanPrevention = other.FkIdPlanPrevention;
			NumAffaire = other.NumAffaire;
			PlaqueEnedis = other.PlaqueEnedis;
		}
		
		/// <summary>
		/// The key comes from the source sheet and is not database-generated (None).
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }
		public DateTime DateFAR { get; set; }
		public SyncStatus SyncStatus { get; set; }
		public DateTime LastSync { get; set; }
		public DateTime Modified { get; set; }
		public string ConsistanceTravaux { get; set; }
		public string Author { get; set; }
		public bool IsBrouillon { get; set; }
		public string TypeSegmentTravaux { get; set; }
		public string Synthese { get; set; }
		public string LuEtApprouvePar { get; set; }
		public string NumAffaire { get; set; }
		public bool LuEtApprouve { get; set; }
		/// <summary>
		/// LuEtApprouveQuand is nullable, so a sheet not yet approved keeps no date.
		/// </summary>
		public DateTime? LuEtApprouveQuand { get; set; }
		public int FkIdPlanPrevention { get; set; }
		public int PlaqueEnedis { get; set; }
		/// <summary>
		/// Get-only and never assigned, so both Intervenants and Risques read null.
		/// </summary>
		[NotMapped]
		public IReadOnlyList<IIntervenantFAR> Intervenants { get; }
		[NotMapped]
		public IReadOnlyList<IRisqueFAR> Risques { get; }
		/// <summary>
		/// Excluded from mapping. It allocates a new empty array on each read.
		/// </summary>
		[NotMapped]
		public IReadOnlyList<IPieceJointe> PiecesJointes => new IPieceJointe[0];
	}
}

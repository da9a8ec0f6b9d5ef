/*
 * Stores the header of a site control (ControleChantier) as a local row, with sync state and
 * summary counts such as Completude, Conformite and CountBloquant. The row is built from any
 * IControleChantierControle and exposed through that interface again. The answers are not held on
 * this row, so Items is always empty when read through the interface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table("ControleChantier_R0")]
	public class Table_ControleChantier : IControleChantierControle
	{
		public Table_ControleChantier() { }

		/// <summary>
		/// Copies the sync fields and header values of the source. FkIdValideurVoulu is not copied
		/// and stays null. The source's Items are not copied either.
		/// </summary>
		public Table_ControleChantier(IControleChantierControle other)
		{
			SyncStatus = other.SyncStatus;
			LastSync = other.LastSync;

			Id = other.Id;
			FkIdAffaire = other.FkIdAffaire;
			FkIdGammeControle = other.FkIdGammeControle;
			Tranche = other.Tranche;
			Niveau = other.Niveau;
			TypePrestation = other.TypePrestation;
			Status = other.Status;
			Entreprise = other.Entreprise;
			Commentaire = other.Commentaire;
			CommentaireAll = other.CommentaireAll;
			Author = other.Author;
			AuthorId = other.AuthorId;
			Date = other.Date;
			Completude = other.Completude;
			Conformite = other.Conformite;
			CountBloquant = other.CountBloquant;
			Libelle = other.Libelle;
			FkIdControleur = other.FkIdControleur;
		}

		/// <summary>
		/// SyncStatus and LastSync are copied from the source rather than set here.
		/// </summary>
		public SyncStatus SyncStatus { get; set; }
		public DateTime LastSync { get; set; }

		/// <summary>
		/// The key comes from the source control and is not database-generated (None).
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }
		public int FkIdAffaire { get; set; }
		public int FkIdGammeControle { get; set; }
		public int Tranche { get; set; }
		public int Niveau { get; set; }
		public int TypePrestation { get; set; }
		public int Status { get; set; }
		public string Entreprise { get; set; }
		public string Commentaire { get; set; }
		public string CommentaireAll { get; set; }
		public string Libelle { get; set; }
		public Guid? FkIdValideurVoulu { get; set; }
		public string FkIdControleur { get; set; }
		public string Author { get; set; }
		public string AuthorId { get; set; }
		/// <summary>
		/// The answers live in separate rows, so this explicit interface member returns an empty
		/// list instead of loading them.
		/// </summary>
		IReadOnlyList<IControleChantierReponse> IControleChantierControle.Items => GetItems();

		IReadOnlyList<IControleChantierReponse> GetItems()
		{
			return new IControleChantierReponse[0];
		}

		/// <summary>
		/// Date is nullable, so a control with no date copies through as null.
		/// </summary>
		public DateTime? Date { get; set; }
		public int Completude { get; set; }
		public int Conformite { get; set; }
		public int CountBloquant { get; set; }
	}
}

/*
 * Stores a contact exchange received through IContact as a flat local row keyed by the Id that
 * arrives with it. Next to the exchange data it keeps SyncStatus and LastSync. The copy
 * constructor snapshots every scalar member of the source, and the row then serves as an IContact
 * again. Attachments are never stored here, and through the IEchange interface they always read as
 * empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table("Contact")]
	public class Table_Contacts : IContact
	{
		public Table_Contacts() { }

		/// <summary>
		/// Copies the sync state and every scalar field of the source. Attachments are not copied
		/// because this row has no column for them.
		/// </summary>
		public Table_Contacts(IContact other)
		{
			SyncStatus = other.SyncStatus;
			LastSync = other.LastSync;

			Id = other.Id;
			FkIdAffaireEtape = other.FkIdAffaireEtape;
			FkIdAffaire = other.FkIdAffaire;
			LibelleAffaire = other.LibelleAffaire;
			NumeroIEP = other.NumeroIEP;
			FkIdTypePrestation = other.FkIdTypePrestation;
			FkIdEtapeActionPossible = other.FkIdEtapeActionPossible;
			Tranche = other.Tranche;
			Entreprise = other.Entreprise;
			Objet = other.Objet;
			Author = other.Author;
			AuthorType = other.AuthorType;
			AuthorId = other.AuthorId;
			Destinataire = other.Destinataire;
			DestinataireType = other.DestinataireType;
			DestinataireId = other.DestinataireId;
			Reponse = other.Reponse;
			ReponseAuthor = other.ReponseAuthor;
			ReponseAuthorId = other.ReponseAuthorId;
			Created = other.Created;
			Closed = other.Closed;
			Cc = other.Cc;
			Message = other.Message;
			CanRepondre = other.CanRepondre;
			DestinataireParentId = other.DestinataireParentId;
			AuthorParentId = other.AuthorParentId;
			CanSolderContact = other.CanSolderContact;
			CanEditContactPa = other.CanEditContactPa;
			CanViewContactPa = other.CanViewContactPa;
		}

		public SyncStatus SyncStatus { get; set; }
		public DateTime LastSync { get; set; }

		/// <summary>
		/// The key comes from the source exchange and is not generated by the database (None), so
		/// saving a second copy with the same Id collides on the key.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }
		/// <summary>
		/// Nullable foreign key, so a contact can be stored without an etape.
		/// FkIdEtapeActionPossible and Closed below are nullable in the same way.
		/// </summary>
		public int? FkIdAffaireEtape { get; set; }
		public int FkIdAffaire { get; set; }
		public string LibelleAffaire { get; set; }
		public string NumeroIEP { get; set; }
		public int FkIdTypePrestation { get; set; }
		public int? FkIdEtapeActionPossible { get; set; }
		public int Tranche { get; set; }
		public string Entreprise { get; set; }
		public string Objet { get; set; }
		public string Author { get; set; }
		public int AuthorType { get; set; }
		public string AuthorId { get; set; }
		public string AuthorParentId { get; set; }
		public string Destinataire { get; set; }
		public int DestinataireType { get; set; }
		public string DestinataireId { get; set; }
		public string DestinataireParentId { get; set; }
		public string Reponse { get; set; }
		public string ReponseAuthor { get; set; }
		public string ReponseAuthorId { get; set; }
		public bool CanRepondre { get; set; }
		public DateTime Created { get; set; }
		public DateTime? Closed { get; set; }
		public string Cc { get; set; }
		public string Message { get; set; }
		public bool CanEditContactPa { get; set; }
		public bool CanViewContactPa { get; set; }
		public bool CanSolderContact { get; set; }

		/// <summary>
		/// Explicit IEchange implementation that allocates a new empty array on each read, so
		/// callers using the interface never get null.
		/// </summary>
		IReadOnlyList<IPieceJointe> IEchange.PiecesJointes => new IPieceJointe[0];
	}
}

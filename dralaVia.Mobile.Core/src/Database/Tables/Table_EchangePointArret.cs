/*
 * Stores a stop point (point d'arrêt) exchange as a local row, with its question and answer texts,
 * recipients, authorization level and sync state. It carries no Table attribute, unlike the other
 * tables here, so its table name comes from the mapper's default. The copy constructor copies
 * every stored field but no attachments. The two attachment lists are excluded from mapping and
 * are never assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Enum.Echanges;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.Echanges;

namespace dralaVia.Mobile.Core.Database.Tables
{
	public class Table_EchangePointArret : IEchangePointArret
	{
		public Table_EchangePointArret() { }

		/// <summary>
		/// Copies the sync state, every text field, the dates and the authorization level from the
		/// source. The two attachment lists are not copied.
		/// </summary>
		public Table_EchangePointArret(IEchangePointArret other)
		{
			SyncStatus = other.SyncStatus;
			LastSync = other.LastSync;
			Id = other.Id;
			IdEtape = other.IdEtape;
			IdEntreprise = other.IdEntreprise;
			IdAffaire = other.IdAffaire;
			NumeroIEP = other.NumeroIEP;
			Created = other.Created;
			Closed = other.Closed;
			Author = other.Author;
			Objet = other.Objet;
			Probleme = other.Probleme;
			SolutionProposee = other.SolutionProposee;
			Reponse = other.Reponse;
			AuthorReponse = other.AuthorReponse;
			DestinatairesA = other.DestinatairesA;
			DestinatairesCc = other.DestinatairesCc;
			Autorisation = other.Autorisation;
			TitreAffaire = other.TitreAffaire;
			EtapeLibelle = other.EtapeLibelle;
			PrestationLibelle = other.PrestationLibelle;
			TypePrestation = other.TypePrestation;
		}

		public SyncStatus SyncStatus { get; set; }
		public DateTime LastSync { get; set; }
		
		/// <summary>
		/// Identity key, generated by the database on insert. The constructor still assigns the
		/// source's Id.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int Id { get; set; }
		public int IdAffaire { get; set; }
		public string EtapeLibelle { get; set; }
		public int IdEtape { get; set; }
		/// <summary>
		/// IdEntreprise, Closed and TypePrestation below are nullable and copy null through
		/// unchanged.
		/// </summary>
		public Guid? IdEntreprise { get; set; }
		public string NumeroIEP { get; set; }
		public DateTime Created { get; set; }
		public DateTime? Closed { get; set; }
		public string Author { get; set; }
		public string Objet { get; set; }
		public string Probleme { get; set; }
		public string SolutionProposee { get; set; }
		public string Reponse { get; set; }
		public string AuthorReponse { get; set; }
		public string DestinatairesA { get; set; }
		public string DestinatairesCc { get; set; }
		public string PrestationLibelle { get; set; }
		public short? TypePrestation { get; set; }
		public string TitreAffaire { get; set; }
		public PointArretAutorisationLevelEnum Autorisation { get; set; }
		/// <summary>
		/// Excluded from mapping and get-only with no assignment, so both attachment lists read
		/// null.
		/// </summary>
		[NotMapped]
		public IReadOnlyList<IPieceJointe> PiecesJointesQuestion { get; }
		[NotMapped]
		public IReadOnlyList<IPieceJointe> PiecesJointesReponse { get; }
	}
}

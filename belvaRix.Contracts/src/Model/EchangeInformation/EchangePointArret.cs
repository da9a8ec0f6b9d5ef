/*
 * Holds one stop-point exchange record as a data contract whose serialized members are fixed by
 * their Order numbers, while SyncStatus and LastSync sit outside the contract and hold local
 * synchronization state. A record is either built empty or copied from any IEchangePointArret
 * through the copy constructor. Interface callers see the two attachment lists as read-only views
 * over the same list instances the class owns.
 */
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum.Echanges;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.Echanges;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.EchangeInformation
{
    [ProtobufCompatible]
    [DataContract]
    public class EchangePointArret : IEchangePointArret, ISynchronizable
    {
        /// <summary>
        /// Leaves every member at its default, but both attachment lists are still created by their
        /// initializers, so neither is null after this constructor runs.
        /// </summary>
        public EchangePointArret()
        { }

        /// <summary>
        /// Copies the scalar members of other one by one. IdAffaire is not assigned here and stays
        /// 0, and the attachment lists are not filled, so they start empty. A null other throws
        /// NullReferenceException on the first read.
        /// </summary>
        public EchangePointArret(IEchangePointArret other)
        {
            // SyncStatus and LastSync have no DataMember, so copying them here is how the new
            // instance keeps the source's sync state.
            this.SyncStatus = other.SyncStatus;
            this.LastSync = other.LastSync;
            this.Id = other.Id;
            this.IdEtape = other.IdEtape;
            this.IdEntreprise = other.IdEntreprise;
            this.NumeroIEP = other.NumeroIEP;
            this.Created = other.Created;
            this.Closed = other.Closed;
            this.Author = other.Author;
            this.Objet = other.Objet;
            this.Probleme = other.Probleme;
            this.SolutionProposee = other.SolutionProposee;
            this.Reponse = other.Reponse;
            this.AuthorReponse = other.AuthorReponse;
            // Recipients are held as single strings rather than lists, so the copy shares no
            // mutable collection with the source.
            this.DestinatairesA = other.DestinatairesA;
            this.DestinatairesCc = other.DestinatairesCc;
            this.Autorisation = other.Autorisation;
            this.TitreAffaire = other.TitreAffaire;
            this.PrestationLibelle = other.PrestationLibelle;
            this.TypePrestation = other.TypePrestation;
            this.EtapeLibelle = other.EtapeLibelle;
        }

        /// <summary>
        /// Id 
        /// </summary>
        [DataMember(Order = 1)]
        public int Id { get; set; }

        /// <summary>
        /// Id Affaire
        /// </summary>
        [DataMember(Order = 2)]
        public int IdAffaire { get; set; }

        /// <summary>
        /// Id de l'étape concernée
        /// </summary>
        [DataMember(Order = 3)]
        public int IdEtape { get; set; }

        /// <summary>
        /// Id Entreprise de l'affaire
        /// </summary>
        [DataMember(Order = 4)]
        public Guid? IdEntreprise { get; set; }

        /// <summary>
        /// NumeroIEP
        /// </summary>
        [DataMember(Order = 5)]
        public string NumeroIEP { get; set; }

        /// <summary>
        /// Date de creation
        /// </summary>
        [DataMember(Order = 6)]
        public DateTime Created { get; set; }

        /// <summary>
        /// Date de fermeture
        /// </summary>
        [DataMember(Order = 7)]
        public DateTime? Closed { get; set; }

        /// <summary>
        /// Nom de l'auteur, au format PRENOM Nom
        /// </summary>
        [DataMember(Order = 8)]
        public string Author { get; set; }

        /// <summary>
        /// Objet
        /// </summary>
        [DataMember(Order = 9)]
        public string Objet { get; set; }

        /// <summary>
        /// Probleme
        /// </summary>
        [DataMember(Order = 10)]
        public string Probleme { get; set; }

        /// <summary>
        /// SolutionProposee
        /// </summary>
        [DataMember(Order = 11)]
        public string SolutionProposee { get; set; }

        /// <summary>
        /// Réponse
        /// </summary>
        [DataMember(Order = 12)]
        public string Reponse { get; set; }

        /// <summary>
        /// Nom de l'auteur de la réponse, au format PRENOM Nom
        /// </summary>
        [DataMember(Order = 13)]
        public string AuthorReponse { get; set; }

        /// <summary>
        /// Liste des Destinataires "A"
        /// </summary>
        [DataMember(Order = 14)]
        public string DestinatairesA { get; set; }

        /// <summary>
        /// Liste des Destinataires "CC"
        /// </summary>
        [DataMember(Order = 15)]
        public string DestinatairesCc { get; set; }
        
        [DataMember(Order = 16)]
        public PointArretAutorisationLevelEnum Autorisation { get; set; }

        /// <summary>
        /// Get-only, so callers add or remove attachments on this instance's list instead of
        /// replacing the list.
        /// </summary>
        [DataMember(Order = 17)]
        public List<PieceJointe> PiecesJointesQuestion { get; } = new List<PieceJointe>();
        [DataMember(Order = 18)]
        public List<PieceJointe> PiecesJointesReponse { get; } = new List<PieceJointe>();

        [DataMember(Order = 19)]
        public string TitreAffaire { get; set; }

        [DataMember(Order = 20)]
        public string EtapeLibelle { get; set; }

        [DataMember(Order = 21)]
        public string PrestationLibelle { get; set; }

        [DataMember(Order = 22)]
        public short? TypePrestation { get; set; }

        /// <summary>
        /// These explicit interface members return the same list instances as read-only views, so
        /// items added later through the concrete lists also show up for interface callers.
        /// </summary>
        IReadOnlyList<IPieceJointe> IEchangePointArret.PiecesJointesQuestion => this.PiecesJointesQuestion;
        IReadOnlyList<IPieceJointe> IEchangePointArret.PiecesJointesReponse => this.PiecesJointesReponse;

        /// <summary>
        /// Not marked DataMember, so these two members are absent from the serialized contract.
        /// </summary>
        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
    }
}

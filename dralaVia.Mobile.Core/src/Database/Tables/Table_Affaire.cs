/*
 * Holds one affaire as a local table row, filled from any IAffaire source. The copying constructor
 * sets Id and then hands every other source field to UpdateFrom, so a new row and a refreshed row
 * get the same values. UpdateFrom never touches Id, LastAccess, the per-area Last…Sync dates,
 * FileSyncActive or InterlocuteursAffaire, so refreshing an existing row from new data keeps that
 * local bookkeeping. The intervenant and photo lists that IAffaire requires are not stored and
 * always read as empty.
 */
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_Affaire : IAffaire
    {
        /// <summary>
        /// Kept as a public constant so the Table attribute and other code can refer to the same
        /// table name.
        /// </summary>
        public const string TableName = "AffaireR1";

        /// <summary>
        /// Leaves every property at its default: null strings and dates, zero numbers and false
        /// flags.
        /// </summary>
        public Table_Affaire() { }

        /// <summary>
        /// Id has to be set here because UpdateFrom leaves the key alone.
        /// </summary>
        public Table_Affaire(IAffaire other)
        {
            Id = other.Id;
            UpdateFrom(other);
        }

        /// <summary>
        /// Overwrites the row with the source's values field by field. The key and the local-only
        /// fields are left as they were, so calling it on a loaded row changes its content without
        /// changing its identity.
        /// </summary>
        public void UpdateFrom(IAffaire other)
        {
            NumAffaire = other.NumAffaire;
            Libelle = other.Libelle;
            Adresse = other.Adresse;
            CodeInsee = other.CodeInsee;
            Commune = other.Commune;
            CodePostal = other.CodePostal;
            TypeDossier = other.TypeDossier;
            Lat = other.Lat;
            Lng = other.Lng;
            IsMine = other.IsMine;
            StatutTravaux = other.StatutTravaux;
            NomCP = other.NomCP;
            DateDebutTravauxPrevue = other.DateDebutTravauxPrevue;
            DateFinTravauxPrevue = other.DateFinTravauxPrevue;
            DateDebutTravauxRealise = other.DateDebutTravauxRealise;
            DateFinTravauxRealise = other.DateFinTravauxRealise;
            // SyncStatus and LastSync also come from the source, unlike the per-area sync dates
            // declared below, which UpdateFrom keeps.
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            NniCp = other.NniCp;
            NniIr = other.NniIr;
            NniMoar = other.NniMoar;
            NniCc = other.NniCc;
            NniRip = other.NniRip;
            FkIdPlaqueSolrenor = other.FkIdPlaqueSolrenor;
            HasCoordinationSecurite = other.HasCoordinationSecurite;
            CanReadMarquagePiquetageTravaux = other.CanReadMarquagePiquetageTravaux;
            CanWriteMarquagePiquetageTravaux = other.CanWriteMarquagePiquetageTravaux;
            CanReadMarquagePiquetageEtude = other.CanReadMarquagePiquetageEtude;
            CanWriteMarquagePiquetageEtude = other.CanWriteMarquagePiquetageEtude;
            CanAccessFicheComptageConso = other.CanAccessFicheComptageConso;
            CanAccessFicheComptageProd = other.CanAccessFicheComptageProd;
            CanWriteAAT = other.CanWriteAAT;
            CanReadAAT = other.CanReadAAT;
            CanDoControleChantier = other.CanDoControleChantier;
        }

        /// <summary>
        /// The key is the source's Id rather than one generated by the database, so two sources
        /// with the same Id map to the same row.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }

        public string NumAffaire { get; set; }

        public string Libelle { get; set; }

        public string Adresse { get; set; }

        public string CodeInsee { get; set; }

        public string Commune { get; set; }

        public string CodePostal { get; set; }

        public int TypeDossier { get; set; }

        public double? Lat { get; set; }

        public double? Lng { get; set; }

        public bool IsMine { get; set; }

        public int StatutTravaux { get; set; }

        public string NomCP { get; set; }

        public DateTime? DateDebutTravauxPrevue { get; set; }

        public DateTime? DateFinTravauxPrevue { get; set; }

        public DateTime? DateDebutTravauxRealise { get; set; }

        public DateTime? DateFinTravauxRealise { get; set; }

        /// <summary>
        /// Neither constructor nor UpdateFrom fills this or the Last…Sync dates that follow. They
        /// stay null until other code records an access or a sync.
        /// </summary>
        public DateTime? LastAccess { get; set; }

        public DateTime? LastControleChantierSync { get; set; }

        public DateTime? LastMarquagePiquetageSync { get; set; }

        public DateTime? LastFicheComptageSync { get; set; }

        public DateTime? LastPointArretSync { get; set; }

        public DateTime? LastContactsSync { get; set; }

        public DateTime? LastNoteSync { get; set; }

        public DateTime? LastAffaireEtapeSync { get; set; }

        public DateTime? LastAffaireFilesSync { get; set; }

        public DateTime? LastResolutionPointArretSync { get; set; }

        public DateTime? LastResolutionContactsSync { get; set; }

        public DateTime? LastResolutionControlesChantierSync { get; set; }

        public SyncStatus SyncStatus { get; set; }

        public DateTime LastSync { get; set; }

        public string NniCp { get; set; }

        public string NniIr { get; set; }

        public string NniMoar { get; set; }

        public string NniCc { get; set; }

        public string NniRip { get; set; }

        /// <summary>
        /// These explicit interface members return a new empty array on each read and are kept out
        /// of the table, so a row seen as IAffaire never carries intervenants or photos.
        /// </summary>
        [NotMapped]
        IReadOnlyList<IIntervenantAffaire> IAffaire.IntervenantsAffaire
            => new IIntervenantAffaire[0];

        [NotMapped]
        IReadOnlyList<IPieceJointe> IAffaire.PiecesJointesPhotos
            => new IPieceJointe[0];

        /// <summary>
        /// Not stored, not set by either constructor and not copied by UpdateFrom, so it stays null
        /// until assigned.
        /// </summary>
        [NotMapped]
        public List<InterlocuteurAffaire> InterlocuteursAffaire { get; set; }

        public bool CanDoControleChantier { get; set; }

        public int FkIdPlaqueSolrenor { get; set; }

        public bool HasCoordinationSecurite { get; set; }
        public bool CanReadMarquagePiquetageTravaux { get; set; }
        public bool CanReadMarquagePiquetageEtude { get; set; }
        public bool CanWriteMarquagePiquetageTravaux { get; set; }
        public bool CanWriteMarquagePiquetageEtude { get; set; }
        public bool CanAccessFicheComptageConso { get; set; }
        public bool CanAccessFicheComptageProd { get; set; }
        public bool CanReadAAT { get; set; }
        public bool CanWriteAAT { get; set; }
        /// <summary>
        /// UpdateFrom does not copy this local flag, so it starts false and keeps its value across
        /// refreshes.
        /// </summary>
        public bool FileSyncActive { get; set; }
    }
}

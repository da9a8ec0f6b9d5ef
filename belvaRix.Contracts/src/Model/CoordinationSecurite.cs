using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Inspection commune préalable with its intervenants, risks and attachments. SyncStatus and
    /// LastSync stay on the device.
    /// </summary>
    [DataContract]
    public class InspectionCommunePrealable : IInspectionCommunePrealable
    {
        public InspectionCommunePrealable() { }

        /// <summary>
        /// Copy; the lists are new, filled with copies of the source's items.
        /// </summary>
        public InspectionCommunePrealable(IInspectionCommunePrealable other)
        {
            if (other == null)
                return;
            Id = other.Id;
            Modified = other.Modified;
            AutresContraintes = other.AutresContraintes;
            Author = other.Author;
            DateICP = other.DateICP;
            ConsistanceTravaux = other.ConsistanceTravaux;
            SolrenorCEDA = other.SolrenorCEDA;
            SolrenorMOAR = other.SolrenorMOAR;
            IsBrouillon = other.IsBrouillon;
            CdaEtudeChecked = other.CdaEtudeChecked;
            CdaTravauxChecked = other.CdaTravauxChecked;
            DossierArticleR32325Checked = other.DossierArticleR32325Checked;
            DceChecked = other.DceChecked;
            AutreChecked = other.AutreChecked;
            AutreSaisie = other.AutreSaisie;
            InstructionsSpecifiquesDesEE = other.InstructionsSpecifiquesDesEE;
            Convocateur = other.Convocateur;
            NumAffaire = other.NumAffaire;
            NumeroTranche = other.NumeroTranche;
            PlaqueSolrenor = other.PlaqueSolrenor;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            if (other.Intervenants != null)
                Intervenants.AddRange(other.Intervenants.Select(i => new IntervenantICP(i)));
            if (other.Risques != null)
                Risques.AddRange(other.Risques.Select(r => new RisqueICP(r)));
            if (other.PiecesJointesConsistances != null)
                PiecesJointesConsistances.AddRange(other.PiecesJointesConsistances.Select(PieceJointe.FromContract));
            if (other.PiecesJointesAutresContraintes != null)
                PiecesJointesAutresContraintes.AddRange(other.PiecesJointesAutresContraintes.Select(PieceJointe.FromContract));
        }

        public static InspectionCommunePrealable FromContract(IInspectionCommunePrealable other)
            => other == null ? null : new InspectionCommunePrealable(other);

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public DateTime Modified { get; set; }
        [DataMember(Order = 3)] public string AutresContraintes { get; set; }
        [DataMember(Order = 4)] public string Author { get; set; }
        [DataMember(Order = 5)] public DateTime? DateICP { get; set; }
        [DataMember(Order = 6)] public string ConsistanceTravaux { get; set; }
        [DataMember(Order = 7)] public string SolrenorCEDA { get; set; }
        [DataMember(Order = 8)] public string SolrenorMOAR { get; set; }
        [DataMember(Order = 9)] public bool IsBrouillon { get; set; }
        [DataMember(Order = 10)] public bool CdaEtudeChecked { get; set; }
        [DataMember(Order = 11)] public bool CdaTravauxChecked { get; set; }
        [DataMember(Order = 12)] public bool DossierArticleR32325Checked { get; set; }
        [DataMember(Order = 13)] public bool DceChecked { get; set; }
        [DataMember(Order = 14)] public bool AutreChecked { get; set; }
        [DataMember(Order = 15)] public string AutreSaisie { get; set; }
        [DataMember(Order = 16)] public string InstructionsSpecifiquesDesEE { get; set; }
        [DataMember(Order = 17)] public string Convocateur { get; set; }
        [DataMember(Order = 18)] public string NumAffaire { get; set; }
        [DataMember(Order = 19)] public string NumeroTranche { get; set; }
        [DataMember(Order = 20)] public int PlaqueSolrenor { get; set; }
        [DataMember(Order = 21)] public List<IntervenantICP> Intervenants { get; set; } = new List<IntervenantICP>();
        [DataMember(Order = 22)] public List<RisqueICP> Risques { get; set; } = new List<RisqueICP>();
        [DataMember(Order = 23)] public List<PieceJointe> PiecesJointesConsistances { get; set; } = new List<PieceJointe>();
        [DataMember(Order = 24)] public List<PieceJointe> PiecesJointesAutresContraintes { get; set; } = new List<PieceJointe>();

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }

        IReadOnlyList<IIntervenantICP> IInspectionCommunePrealable.Intervenants => Intervenants;
        IReadOnlyList<IRisqueICP> IInspectionCommunePrealable.Risques => Risques;
        IReadOnlyList<IPieceJointe> IInspectionCommunePrealable.PiecesJointesConsistances => PiecesJointesConsistances;
        IReadOnlyList<IPieceJointe> IInspectionCommunePrealable.PiecesJointesAutresContraintes => PiecesJointesAutresContraintes;
    }

    [DataContract]
    public class IntervenantICP : IIntervenantICP
    {
        public IntervenantICP() { }

        public IntervenantICP(IIntervenantICP other)
        {
            if (other == null)
                return;
            Id = other.Id;
            RemarquesAvis = other.RemarquesAvis;
            Activite = other.Activite;
            NomPrenomLibelle = other.NomPrenomLibelle;
            TypePresence = other.TypePresence;
            Telephone = other.Telephone;
            Mail = other.Mail;
            Qualification = other.Qualification;
            NbSalariesAffectes = other.NbSalariesAffectes;
            IsTemporaire = other.IsTemporaire;
            FkIdIntervenant = other.FkIdIntervenant;
            FkIdInspectionCommunePrealable = other.FkIdInspectionCommunePrealable;
            IsPresent = other.IsPresent;
            IsChargeDeLaSecurite = other.IsChargeDeLaSecurite;
            if (other.PhasesPlanning != null)
                PhasesPlanning.AddRange(other.PhasesPlanning.Select(p => new PhasePlanningICP(p)));
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string RemarquesAvis { get; set; }
        [DataMember(Order = 3)] public string Activite { get; set; }
        [DataMember(Order = 4)] public string NomPrenomLibelle { get; set; }
        [DataMember(Order = 5)] public int TypePresence { get; set; }
        [DataMember(Order = 6)] public string Telephone { get; set; }
        [DataMember(Order = 7)] public string Mail { get; set; }
        [DataMember(Order = 8)] public string Qualification { get; set; }
        [DataMember(Order = 9)] public int? NbSalariesAffectes { get; set; }
        [DataMember(Order = 10)] public bool IsTemporaire { get; set; }
        [DataMember(Order = 11)] public string FkIdIntervenant { get; set; }
        [DataMember(Order = 12)] public int FkIdInspectionCommunePrealable { get; set; }
        [DataMember(Order = 13)] public bool IsPresent { get; set; }
        [DataMember(Order = 14)] public bool IsChargeDeLaSecurite { get; set; }
        [DataMember(Order = 15)] public List<PhasePlanningICP> PhasesPlanning { get; set; } = new List<PhasePlanningICP>();

        IReadOnlyList<IPhasePlanningICP> IIntervenantICP.PhasesPlanning => PhasesPlanning;
    }

    [DataContract]
    public class PhasePlanningICP : IPhasePlanningICP
    {
        public PhasePlanningICP() { }

        public PhasePlanningICP(IPhasePlanningICP other)
        {
            Id = other.Id;
            Libelle = other.Libelle;
            DateDebutPhase = other.DateDebutPhase;
            DateFinPhase = other.DateFinPhase;
            FkIdIntervenantHasIcp = other.FkIdIntervenantHasIcp;
            NbSalariesAffectes = other.NbSalariesAffectes;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Libelle { get; set; }
        [DataMember(Order = 3)] public DateTime DateDebutPhase { get; set; }
        [DataMember(Order = 4)] public DateTime DateFinPhase { get; set; }
        [DataMember(Order = 5)] public int FkIdIntervenantHasIcp { get; set; }
        [DataMember(Order = 6)] public int NbSalariesAffectes { get; set; }
    }

    /// <summary>
    /// Risk found during an ICP, its prevention measures and attachments.
    /// </summary>
    [DataContract]
    public class RisqueICP : IRisqueICP
    {
        public RisqueICP() { }

        /// <summary>
        /// Copy of the risk and of its measures; the attachments are not copied.
        /// </summary>
        public RisqueICP(IRisqueICP other)
        {
            if (other == null)
                return;
            Extensions.CopyCtorExtensions.CopyTo(other, this);
            var mesures = other.GetMesurePrevention();
            if (mesures != null)
                MesurePrevention.AddRange(mesures.Select(m => new MesurePreventionICP(m)));
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public int FkIdInspectionCommunePrealable { get; set; }
        [DataMember(Order = 3)] public string Libelle { get; set; }
        [DataMember(Order = 4)] public string Commentaire { get; set; }
        [DataMember(Order = 5)] public string AideCourte { get; set; }
        [DataMember(Order = 6)] public int IdTypeSousCategorieRisque { get; set; }
        [DataMember(Order = 7)] public int? FkIdRisques { get; set; }
        [DataMember(Order = 8)] public List<MesurePreventionICP> MesurePrevention { get; set; } = new List<MesurePreventionICP>();
        [DataMember(Order = 9)] public List<PieceJointe> PiecesJointes { get; set; } = new List<PieceJointe>();

        IReadOnlyList<IPieceJointe> IRisque.PiecesJointes => PiecesJointes;
        IList<IMesurePrevention> IRisque.MesurePrevention => MesurePrevention.ToList<IMesurePrevention>();

        public IList<IMesurePreventionICP> GetMesurePrevention() => MesurePrevention.ToList<IMesurePreventionICP>();
    }

    [DataContract]
    public class MesurePreventionICP : IMesurePreventionICP
    {
        public MesurePreventionICP() { }

        public MesurePreventionICP(IMesurePrevention other)
        {
            Id = other.Id;
            Libelle = other.Libelle;
            ResponsableMiseEnOeuvre = other.ResponsableMiseEnOeuvre;
            FkIdRisque = other.FkIdRisque;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Libelle { get; set; }
        [DataMember(Order = 3)] public string ResponsableMiseEnOeuvre { get; set; }
        [DataMember(Order = 4)] public int FkIdRisque { get; set; }
    }

    /// <summary>
    /// Fiche d'analyse de risques with its intervenants, risks and attachments. SyncStatus and
    /// LastSync stay on the device.
    /// </summary>
    [DataContract]
    public class FicheAnalyseRisques : IFicheAnalyseRisques
    {
        public FicheAnalyseRisques() { }

        public FicheAnalyseRisques(IFicheAnalyseRisques other)
        {
            if (other == null)
                return;
            Id = other.Id;
            DateFAR = other.DateFAR;
            Modified = other.Modified;
            ConsistanceTravaux = other.ConsistanceTravaux;
            Author = other.Author;
            IsBrouillon = other.IsBrouillon;
            TypeSegmentTravaux = other.TypeSegmentTravaux;
            Synthese = other.Synthese;
            LuEtApprouve = other.LuEtApprouve;
            LuEtApprouvePar = other.LuEtApprouvePar;
            LuEtApprouveQuand = other.LuEtApprouveQuand;
            FkIdPlanPrevention = other.FkIdPlanPrevention;
            NumAffaire = other.NumAffaire;
            PlaqueEnedis = other.PlaqueEnedis;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            if (other.Intervenants != null)
                Intervenants.AddRange(other.Intervenants.Select(i => new IntervenantFAR(i)));
            if (other.Risques != null)
                Risques.AddRange(other.Risques.Select(r => new RisqueFAR(r)));
            if (other.PiecesJointes != null)
                PiecesJointes.AddRange(other.PiecesJointes.Select(PieceJointe.FromContract));
        }

        public static FicheAnalyseRisques FromContract(IFicheAnalyseRisques other)
            => other == null ? null : new FicheAnalyseRisques(other);

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public DateTime DateFAR { get; set; }
        [DataMember(Order = 3)] public DateTime Modified { get; set; }
        [DataMember(Order = 4)] public string ConsistanceTravaux { get; set; }
        [DataMember(Order = 5)] public string Author { get; set; }
        [DataMember(Order = 6)] public bool IsBrouillon { get; set; }
        [DataMember(Order = 7)] public string TypeSegmentTravaux { get; set; }
        [DataMember(Order = 8)] public string Synthese { get; set; }
        [DataMember(Order = 9)] public bool LuEtApprouve { get; set; }
        [DataMember(Order = 10)] public string LuEtApprouvePar { get; set; }
        [DataMember(Order = 11)] public DateTime? LuEtApprouveQuand { get; set; }
        [DataMember(Order = 12)] public int FkIdPlanPrevention { get; set; }
        [DataMember(Order = 13)] public string NumAffaire { get; set; }
        [DataMember(Order = 14)] public int PlaqueEnedis { get; set; }
        [DataMember(Order = 15)] public List<IntervenantFAR> Intervenants { get; set; } = new List<IntervenantFAR>();
        [DataMember(Order = 16)] public List<RisqueFAR> Risques { get; set; } = new List<RisqueFAR>();
        [DataMember(Order = 17)] public List<PieceJointe> PiecesJointes { get; set; } = new List<PieceJointe>();

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }

        IReadOnlyList<IIntervenantFAR> IFicheAnalyseRisques.Intervenants => Intervenants;
        IReadOnlyList<IRisqueFAR> IFicheAnalyseRisques.Risques => Risques;
        IReadOnlyList<IPieceJointe> IFicheAnalyseRisques.PiecesJointes => PiecesJointes;
    }

    [DataContract]
    public class IntervenantFAR : IIntervenantFAR
    {
        public IntervenantFAR() { }

        public IntervenantFAR(IIntervenantFAR other)
        {
            Id = other.Id;
            Activite = other.Activite;
            NomPrenomLibelle = other.NomPrenomLibelle;
            TypePresence = other.TypePresence;
            Mail = other.Mail;
            FkIdIntervenant = other.FkIdIntervenant;
            FkIdFicheAnalyseRisques = other.FkIdFicheAnalyseRisques;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Activite { get; set; }
        [DataMember(Order = 3)] public string NomPrenomLibelle { get; set; }
        [DataMember(Order = 4)] public int TypePresence { get; set; }
        [DataMember(Order = 5)] public string Mail { get; set; }
        [DataMember(Order = 6)] public string FkIdIntervenant { get; set; }
        [DataMember(Order = 7)] public int FkIdFicheAnalyseRisques { get; set; }
    }

    /// <summary>
    /// Risk of a FAR, its prevention measures and attachments.
    /// </summary>
    [DataContract]
    public class RisqueFAR : IRisqueFAR
    {
        public RisqueFAR() { }

        /// <summary>
        /// Copy of the risk and of its measures; the attachments are not copied.
        /// </summary>
        public RisqueFAR(IRisqueFAR other)
        {
            if (other == null)
                return;
            Extensions.CopyCtorExtensions.CopyTo(other, this);
            FkIdRisques = other.FkIdRisques;
            var mesures = other.GetMesurePrevention();
            if (mesures != null)
                MesurePrevention.AddRange(mesures.Select(m => new MesurePreventionFAR(m)));
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public int FkIdFicheAnalyseRisques { get; set; }
        [DataMember(Order = 3)] public string Libelle { get; set; }
        [DataMember(Order = 4)] public string Commentaire { get; set; }
        [DataMember(Order = 5)] public string AideCourte { get; set; }
        [DataMember(Order = 6)] public int IdTypeSousCategorieRisque { get; set; }
        [DataMember(Order = 7)] public int? FkIdRisques { get; set; }
        [DataMember(Order = 8)] public List<MesurePreventionFAR> MesurePrevention { get; set; } = new List<MesurePreventionFAR>();
        [DataMember(Order = 9)] public List<PieceJointe> PiecesJointes { get; set; } = new List<PieceJointe>();

        IReadOnlyList<IPieceJointe> IRisque.PiecesJointes => PiecesJointes;
        IList<IMesurePrevention> IRisque.MesurePrevention => MesurePrevention.ToList<IMesurePrevention>();

        public IList<IMesurePreventionFAR> GetMesurePrevention() => MesurePrevention.ToList<IMesurePreventionFAR>();
    }

    [DataContract]
    public class MesurePreventionFAR : IMesurePreventionFAR
    {
        public MesurePreventionFAR() { }

        public MesurePreventionFAR(IMesurePrevention other)
        {
            Id = other.Id;
            Libelle = other.Libelle;
            ResponsableMiseEnOeuvre = other.ResponsableMiseEnOeuvre;
            FkIdRisque = other.FkIdRisque;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Libelle { get; set; }
        [DataMember(Order = 3)] public string ResponsableMiseEnOeuvre { get; set; }
        [DataMember(Order = 4)] public int FkIdRisque { get; set; }
    }

    /// <summary>
    /// Safety coordination document of an affaire. SyncStatus and LastSync stay on the device.
    /// </summary>
    [DataContract]
    public class CoordinationSecuriteFile : ICoordinationSecuriteFile
    {
        [DataMember(Order = 1)] public int IdAffaire { get; set; }
        [DataMember(Order = 2)] public int IdDocument { get; set; }
        [DataMember(Order = 3)] public string Name { get; set; }
        [DataMember(Order = 4)] public int TypeFileEnum { get; set; }

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
    }

    /// <summary>
    /// Category of risk of a plaque. SyncStatus and LastSync stay on the device.
    /// </summary>
    [DataContract]
    public class TypeCategorieRisque : ITypeCategorieRisque
    {
        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Libelle { get; set; }
        [DataMember(Order = 3)] public int FkIdPlaqueERDF { get; set; }

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
    }

    /// <summary>
    /// Sub-category of risk of a plaque. SyncStatus and LastSync stay on the device.
    /// </summary>
    [DataContract]
    public class TypeSousCategorieRisque : ITypeSousCategorieRisque
    {
        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Libelle { get; set; }
        [DataMember(Order = 3)] public int FkIdTypeCategorieRisque { get; set; }
        [DataMember(Order = 4)] public int FkIdPlaqueERDF { get; set; }

        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
    }
}

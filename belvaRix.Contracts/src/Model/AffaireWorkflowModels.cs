using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Step of a workflow, with the files expected there.
    /// </summary>
    [DataContract]
    public class EtapeWorkflow : IEtapeWorkflow
    {
        public EtapeWorkflow() { }

        public EtapeWorkflow(IEtapeWorkflow other)
        {
            if (other == null)
                return;
            Id = other.Id;
            FkIdWorkflowGroupe = other.FkIdWorkflowGroupe;
            GroupeLibelle = other.GroupeLibelle;
            Libelle = other.Libelle;
            TypeLiaison = other.TypeLiaison;
            HasTranches = other.HasTranches;
            FkIdTypeWorkflowProcessus = other.FkIdTypeWorkflowProcessus;
            Priorite = other.Priorite;
            TypeLiaisonContacts = other.TypeLiaisonContacts;
            DossierERDF = other.DossierERDF;
            DossierER = other.DossierER;
            DossierBranchement = other.DossierBranchement;
            Fichiers = other.Fichiers?.Select(f => new EtapeWorkflowFichierAttendu(f)).ToList() ?? new List<EtapeWorkflowFichierAttendu>();
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public int FkIdWorkflowGroupe { get; set; }
        [DataMember(Order = 3)] public string GroupeLibelle { get; set; }
        [DataMember(Order = 4)] public string Libelle { get; set; }
        [DataMember(Order = 5)] public int TypeLiaison { get; set; }
        [DataMember(Order = 6)] public bool HasTranches { get; set; }
        [DataMember(Order = 7)] public int FkIdTypeWorkflowProcessus { get; set; }
        [DataMember(Order = 8)] public int Priorite { get; set; }
        [DataMember(Order = 9)] public int TypeLiaisonContacts { get; set; }
        [DataMember(Order = 10)] public bool DossierERDF { get; set; }
        [DataMember(Order = 11)] public bool DossierER { get; set; }
        [DataMember(Order = 12)] public bool DossierBranchement { get; set; }
        [DataMember(Order = 13)] public List<EtapeWorkflowFichierAttendu> Fichiers { get; set; } = new List<EtapeWorkflowFichierAttendu>();

        IReadOnlyList<IEtapeWorkflowFichierAttendu> IEtapeWorkflow.Fichiers => Fichiers;
    }

    [DataContract]
    public class EtapeWorkflowFichierAttendu : IEtapeWorkflowFichierAttendu
    {
        public EtapeWorkflowFichierAttendu() { }

        public EtapeWorkflowFichierAttendu(IEtapeWorkflowFichierAttendu other)
        {
            Id = other.Id;
            Libelle = other.Libelle;
            Ordre = other.Ordre;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Libelle { get; set; }
        [DataMember(Order = 3)] public int Ordre { get; set; }
    }

    /// <summary>
    /// Step of an affaire.
    /// </summary>
    [DataContract]
    public class AffaireEtape : IAffaireEtape
    {
        public AffaireEtape() { }

        public AffaireEtape(IAffaireEtape other)
        {
            Id = other.Id;
            FkIdWorkflowEtape = other.FkIdWorkflowEtape;
            FkIdTypeEtatEtape = other.FkIdTypeEtatEtape;
            Libelle = other.Libelle;
            FkIdEntreprise = other.FkIdEntreprise;
            Tranche = other.Tranche;
            NomTranche = other.NomTranche;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public int FkIdWorkflowEtape { get; set; }
        [DataMember(Order = 3)] public int FkIdTypeEtatEtape { get; set; }
        [DataMember(Order = 4)] public string Libelle { get; set; }
        [DataMember(Order = 5)] public string FkIdEntreprise { get; set; }
        [DataMember(Order = 6)] public int Tranche { get; set; }
        [DataMember(Order = 7)] public string NomTranche { get; set; }
    }

    /// <summary>
    /// File attached to a field of a step of an affaire.
    /// </summary>
    [DataContract]
    public class AffaireFile : IAffaireFile
    {
        public AffaireFile() { }

        public AffaireFile(IAffaireFile other)
        {
            Id = other.Id;
            Name = other.Name;
            Size = other.Size;
            AffaireId = other.AffaireId;
            EtapeId = other.EtapeId;
            ChampsId = other.ChampsId;
        }

        [DataMember(Order = 1)] public int Id { get; set; }
        [DataMember(Order = 2)] public string Name { get; set; }
        [DataMember(Order = 3)] public long Size { get; set; }
        [DataMember(Order = 4)] public int AffaireId { get; set; }
        [DataMember(Order = 5)] public int EtapeId { get; set; }
        [DataMember(Order = 6)] public int ChampsId { get; set; }
    }
}

/*
 * Represents a whole counting sheet: general information, lists of breakers, meters and consuels,
 * and a cut-off device. It is serialized as a data contract and also exposed as read-only
 * interfaces, a synchronizable item and a view model. The copy constructor rebuilds every child
 * through that child's own copy constructor, passing one sheet id so that all children are
 * re-parented together. The view model splits the single breaker and meter lists into pose and
 * depose sequences according to each item's TypeGeste.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class FicheComptage : FicheComptagePartial, IFicheComptage, IFicheComptagePartial, ISynchronizable, IFicheComptageViewModel
    {
        public FicheComptage() { }

        /// <summary>
        /// A null source returns at once and leaves every list null. With copy true, the sheet id
        /// becomes 0 and is passed to each child, so a child on sheet 5 is copied with Id 0 on
        /// sheet 0. With copy false, the source id is passed, so children already on that sheet
        /// keep their ids.
        /// </summary>
        public FicheComptage(IFicheComptage other, bool copy = false)
        {
            if (other == null) return;
            var idFicheComptage = copy ? 0 : other.Id;
            FkIdAffaire = other.FkIdAffaire;
            Id = idFicheComptage;
            FkIdEntreprise = other.FkIdEntreprise;
            TypeUtilisation = other.TypeUtilisation;
            TypeStatutEnum = other.TypeStatutEnum;
            Modified = other.Modified;
            Created = other.Created;
            Author = other.Author;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            BpNatureBranchement = other.BpNatureBranchement;
            J7Di = J7Di ?? other.J7Di;
            J7Lr = J7Lr ?? other.J7Lr;

            // Built before the meters because each meter copy reads
            // InformationsGenerales.TypeIntervention to choose its grid. A missing source section
            // still yields an empty object rather than null.
            InformationsGenerales = new InformationsGenerales();
            if (other.InformationsGenerales != null)
            {
                InformationsGenerales = new InformationsGenerales(other.InformationsGenerales, idFicheComptage);
            }

            // Each child list starts empty, so a null source list gives an empty list rather than
            // null.
            Compteurs = new List<Compteur>();
            if (other.Compteurs != null)
            {
                Compteurs.AddRange(
                    other.Compteurs.Select(
                        c => new Compteur(c, InformationsGenerales.TypeIntervention, idFicheComptage)));
            }
            
            Disjoncteurs = new List<Disjoncteur>();
            if(other.Disjoncteurs != null)
            {
                Disjoncteurs.AddRange(other.Disjoncteurs.Select(c => new Disjoncteur(c, idFicheComptage)));
            }

            Consuels = new List<Consuel>();
            if(other.Consuels != null)
            {
                Consuels.AddRange(other.Consuels.Select(c => new Consuel(c, idFicheComptage)));
            }

            OrganeCoupure = new OrganeCoupure();
            if (other.OrganeCoupure != null)
            {
                OrganeCoupure = new OrganeCoupure(other.OrganeCoupure, idFicheComptage);
            }
        }

        [DataMember(Order = 1)] public List<Disjoncteur> Disjoncteurs { get; set; }

        [DataMember(Order = 2)] public List<Compteur> Compteurs { get; set; }

        [DataMember(Order = 3)] public OrganeCoupure OrganeCoupure { get; set; }

        [DataMember(Order = 4)] public List<Consuel> Consuels { get; set; }

        /// <summary>
        /// These return the same list instances, so callers of the read-only interface see later
        /// changes to the sheet.
        /// </summary>
        IInformationsGenerales IFicheComptage.InformationsGenerales => InformationsGenerales;
        IReadOnlyList<IDisjoncteur> IFicheComptage.Disjoncteurs => Disjoncteurs;
        IReadOnlyList<ICompteur> IFicheComptage.Compteurs => Compteurs;
        IOrganeCoupure IFicheComptage.OrganeCoupure => OrganeCoupure;
        IReadOnlyList<IConsuel> IFicheComptage.Consuels => Consuels;

        // ISynchronizable
        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }

        // IFicheComptageViewModel
        int IFicheComptageViewModel.IdAffaire { get => FkIdAffaire; set => FkIdAffaire = value; }
        int IFicheComptageViewModel.IdComptage { get => Id; set => Id = value; }
        Guid IFicheComptageViewModel.IdEntreprise { get => FkIdEntreprise; set => FkIdEntreprise = value; }
        /// <summary>
        /// Statut maps to TypeStatutEnum through plain int casts in both directions.
        /// </summary>
        TypeStatutFicheComptage IFicheComptageViewModel.Statut { get => (TypeStatutFicheComptage) TypeStatutEnum; set => TypeStatutEnum = (int) value; }

        [DataMember(Order = 0)] public InformationsGenerales InformationsGenerales { get; set; }
        /// <summary>
        /// The pose and depose views filter the shared lists lazily on each enumeration. Their
        /// setters throw NotSupportedException, so items must be added through Disjoncteurs and
        /// Compteurs with the right TypeGeste.
        /// </summary>
        IEnumerable<IDisjoncteurPoseViewModel> IFicheComptageViewModel.DisjoncteurPoses { get => Disjoncteurs.Where(c => c.TypeGeste == TypeGeste.Pose); set => throw new NotSupportedException("C'est de la lecture seule ici."); }
        IEnumerable<ICompteurPoseViewModel> IFicheComptageViewModel.CompteurPoses { get => Compteurs.Where(c => c.TypeGeste == TypeGeste.Pose); set => throw new NotSupportedException("C'est de la lecture seule ici."); }
        IEnumerable<IDisjoncteurDeposeViewModel> IFicheComptageViewModel.DisjoncteurDeposes { get => Disjoncteurs.Where(c => c.TypeGeste == TypeGeste.Depose); set => throw new NotSupportedException("C'est de la lecture seule ici."); }
        IEnumerable<ICompteurDeposeViewModel> IFicheComptageViewModel.CompteurDeposes { get => Compteurs.Where(c => c.TypeGeste == TypeGeste.Depose); set => throw new NotSupportedException("C'est de la lecture seule ici."); }
        IOrganeCoupureViewModel IFicheComptageViewModel.OrganeCoupure { get => OrganeCoupure; set => OrganeCoupure = (OrganeCoupure) value; }
        /// <summary>
        /// A List&lt;Consuel&gt; is stored as the same instance; any other sequence is copied into
        /// a new list, which throws InvalidCastException if an element is not a Consuel.
        /// </summary>
        IEnumerable<IConsuelViewModel> IFicheComptageViewModel.Consuels { get => Consuels; set => Consuels = value as List<Consuel> ?? value.Cast<Consuel>().ToList(); }
        IInformationGeneraleViewModel IFicheComptageViewModel.InformationsGenerales { get => InformationsGenerales; set => InformationsGenerales = (InformationsGenerales) value; }
    }
}

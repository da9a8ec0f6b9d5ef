/*
 * Holds the general information attached to one FicheComptage record, linked by FkIdFicheComptage,
 * and acts as both model and view model. Constructors build it empty, for a given sheet id, as a
 * copy of another model that can be moved to another sheet, or from a view model for a given
 * sheet. Each copy path first sets the sheet id through the int constructor, then copies the
 * thirteen data members field by field.
 */
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using System;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class InformationsGenerales : IInformationsGenerales, IInformationGeneraleViewModel
    {
        public InformationsGenerales()
        { }

        /// <summary>
        /// Every other member keeps its default: null for the string and nullable members, the
        /// default value for the non-nullable ones.
        /// </summary>
        public InformationsGenerales(int idFicheComptage)
            => this.FkIdFicheComptage = idFicheComptage;

        /// <summary>
        /// Copy, attached to the given sheet when there is one.
        /// </summary>
        public InformationsGenerales(IInformationsGenerales other, int? fkIdFicheComptage = null)
            : this(fkIdFicheComptage ?? other.FkIdFicheComptage)
        {
            // The sheet id is resolved before these copies: passing fkIdFicheComptage 42 attaches
            // the copy to sheet 42, while passing nothing keeps other's id, say 7. other is read
            // without a null check, so a null other throws NullReferenceException.
            NumeroAffaire = other.NumeroAffaire;
            AdresseTravaux = other.AdresseTravaux;
            CodePostal = other.CodePostal;
            Ville = other.Ville;
            PuissanceRaccordement = other.PuissanceRaccordement;
            TypeIntervention = other.TypeIntervention;
            TechniqueBranchement = other.TechniqueBranchement;
            TypeOperation = other.TypeOperation;
            TypeTravaux = other.TypeTravaux;
            NumeroPdl = other.NumeroPdl;
            Latitude = other.Latitude;
            // Coordinates are strings and are copied as they are, without parsing.
            Longitude = other.Longitude;
            DateRealisationComptage = other.DateRealisationComptage;
        }

        public InformationsGenerales(IInformationGeneraleViewModel vm, int fkIdFicheComptage)
            : this(fkIdFicheComptage)
        {
            // A null view model is accepted: the result keeps only the sheet id, with default
            // values for everything else.
            if (vm == null)
                return;
            // Here the sheet id comes only from the fkIdFicheComptage argument; the view model
            // supplies just the thirteen data members.
            this.NumeroAffaire = vm.NumeroAffaire;
            this.AdresseTravaux = vm.AdresseTravaux;
            this.CodePostal = vm.CodePostal;
            this.Ville = vm.Ville;
            this.PuissanceRaccordement = vm.PuissanceRaccordement;
            this.TypeIntervention = vm.TypeIntervention;
            this.TechniqueBranchement = vm.TechniqueBranchement;
            this.TypeOperation = vm.TypeOperation;
            this.TypeTravaux = vm.TypeTravaux;
            this.NumeroPdl = vm.NumeroPdl;
            this.Latitude = vm.Latitude;
            this.Longitude = vm.Longitude;
            this.DateRealisationComptage = vm.DateRealisationComptage;
        }

        /// <summary>
        /// Id FicheComptage
        /// </summary>
        [DataMember(Order = 0)]
        public int FkIdFicheComptage { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 1)]
        public string NumeroAffaire { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 2)]
        public string AdresseTravaux { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 3)]
        public string CodePostal { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 4)]
        public string Ville { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 5)]
        public int? PuissanceRaccordement { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 6)]
        public TypeIntervention? TypeIntervention { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 7)]
        public TypeTechniqueBranchementEnum TechniqueBranchement { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 8)]
        public TypeOperation TypeOperation { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 9)]
        public TypeTravauxEnum TypeTravaux { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 10)]
        public string NumeroPdl { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 11)]
        public string Latitude { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 12)]
        public string Longitude { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 13)]
        public DateTime? DateRealisationComptage { get; set; }
    }
}

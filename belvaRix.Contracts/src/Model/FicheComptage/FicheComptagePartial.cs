/*
 * Holds a flat, serializable summary of a counting sheet: its identifiers, two enum types, a
 * numeric status, audit fields and two optional dates. The copy constructor fills it from any
 * IFicheComptagePartial, so different implementations can be turned into this one contract type.
 */
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using System;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class FicheComptagePartial : IFicheComptagePartial
    {
        /// <summary>
        /// The DataMember Order values run from 0 to 12 and set each member's place in the
        /// serialized form, so renumbering or reusing one changes that layout.
        /// </summary>
        [DataMember(Order = 0)]
        public int Id { get; set; }
        [DataMember(Order = 1)]
        public int FkIdAffaire { get; set; }
        [DataMember(Order = 2)]
        public Guid FkIdEntreprise { get; set; }
        [DataMember(Order = 3)]
        public TypeUtilisationEnum TypeUtilisation { get; set; }
        [DataMember(Order = 4)]
        public TypeBpNatureBranchementEnum BpNatureBranchement { get; set; }
        [DataMember(Order = 5)]
        public string NumeroPDL { get; set; }
        [DataMember(Order = 6)]
        public string NumeroAffaire { get; set; }
        /// <summary>
        /// This is a plain int despite its name, so any integer is accepted and serialized with no
        /// enum check.
        /// </summary>
        [DataMember(Order = 7)]
        public int TypeStatutEnum { get; set; }
        [DataMember(Order = 8)]
        public DateTime Modified { get; set; }
        [DataMember(Order = 9)]
        public DateTime Created { get; set; }
        [DataMember(Order = 10)]
        public string Author { get; set; }
        [DataMember(Order = 11)]
        public DateTime? J7Di { get; set; }
        [DataMember(Order = 12)]
        public DateTime? J7Lr { get; set; }

        /// <summary>
        /// Leaves every member at its default value.
        /// </summary>
        public FicheComptagePartial() { }

        public FicheComptagePartial(IFicheComptagePartial ficheComptage)
        {
            // A null source returns early and leaves all members at their defaults instead of
            // throwing.
            if (ficheComptage == null)
            {
                return;
            }
            FkIdAffaire = ficheComptage.FkIdAffaire;
            Id = ficheComptage.Id;
            FkIdEntreprise = ficheComptage.FkIdEntreprise;
            TypeUtilisation = ficheComptage.TypeUtilisation;
            BpNatureBranchement = ficheComptage.BpNatureBranchement;
            TypeStatutEnum = ficheComptage.TypeStatutEnum;
            Modified = ficheComptage.Modified;
            Created = ficheComptage.Created;
            Author = ficheComptage.Author;
            J7Di = ficheComptage.J7Di;
            J7Lr = ficheComptage.J7Lr;
        }
    }
}

/*
 * Holds the consuel record of a counting sheet (handover flag, number, convention, trench flag,
 * comment) as a serializable contract that doubles as its view model. FicheComptage copies each
 * consuel through the copy constructor, passing the sheet id.
 */
using System.Runtime.Serialization;

using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Interfaces.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class Consuel : IConsuel, IConsuelViewModel
    {
        public Consuel()
        {
            // needed for protobuf
        }

        public Consuel(int idFicheComptage)
        {
            FkIdFicheComptage = idFicheComptage;
        }

        /// <summary>
        /// Copy; as for the meter copy, another target sheet resets the id to 0.
        /// </summary>
        public Consuel(IConsuel other, int? fkIdFicheComptage = null)
        {
            // autreFiche is true only when a sheet id is passed and differs from the source's. For
            // example, a source on sheet 5 copied with 8 gives Id 0 on sheet 8, while 5 or null
            // keeps both values.
            var autreFiche = fkIdFicheComptage != null && fkIdFicheComptage != other.FkIdFicheComptage;
            Id = autreFiche ? 0 : other.Id;
            FkIdFicheComptage = autreFiche ? fkIdFicheComptage.Value : other.FkIdFicheComptage;
            ConsuelRemis = other.ConsuelRemis;
            NumeroConsuel = other.NumeroConsuel;
            ConventionEnedisFranceTelecom = other.ConventionEnedisFranceTelecom;
            TrancheeAvecFranceTelecom = other.TrancheeAvecFranceTelecom;
            Commentaire = other.Commentaire;
            // Copied as is, so a null flag stays null here, whereas the meter and breaker copies
            // turn null into true.
            IsModified = other.IsModified;
        }

        [DataMember(Order = 1)] public int Id { get; set; }

        [DataMember(Order = 2)] public int FkIdFicheComptage { get; set; }

        [DataMember(Order = 3)] public bool ConsuelRemis { get; set; }

        [DataMember(Order = 4)] public string NumeroConsuel { get; set; }

        [DataMember(Order = 5)] public string ConventionEnedisFranceTelecom { get; set; }

        [DataMember(Order = 6)] public bool TrancheeAvecFranceTelecom { get; set; }

        [DataMember(Order = 7)] public string Commentaire { get; set; }

        /// <summary>
        /// Not a DataMember, so serialization drops it and a deserialized consuel has it null.
        /// </summary>
        public bool? IsModified { get; set; }
    }
}

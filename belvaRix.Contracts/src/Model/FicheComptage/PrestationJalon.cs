/*
 * One jalon of a prestation, with its planned and realized dates, the last update of the realized
 * date and who made it, and a TypePrestationOsr value set by the copy constructor.
 */
using System.Runtime.Serialization;
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using System;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class PrestationJalon : IPrestationJalon
    {

        public PrestationJalon() { }

        /// <summary>
        /// Copies nine members from other, but TypePrestationOsr comes from the argument and not
        /// from other. Leaving the argument out sets it to 0 even when other carried another value,
        /// so a caller copying an existing jalon must pass the type again.
        /// </summary>
        public PrestationJalon(IPrestationJalon other, int typePrestationOsr = 0)
        {
            this.TypeJalonTyped = other.TypeJalonTyped;
            this.TypeJalonString = other.TypeJalonString;
            this.Id = other.Id;
            this.FkIdPrestation = other.FkIdPrestation;
            this.TypeJalon = other.TypeJalon;
            this.DatePrevue = other.DatePrevue;
            this.DateRealisee = other.DateRealisee;
            this.DateRealiseeUpdated = other.DateRealiseeUpdated;
            this.DateRealiseeUpdator = other.DateRealiseeUpdator;
            this.TypePrestationOsr = typePrestationOsr;
        }

        /// <inheritdoc/>
        [DataMember(Order = 1)]
        public TypeJalonEnum TypeJalonTyped { get; set; }

        /// <inheritdoc/>
        [DataMember(Order = 2)]
        public string TypeJalonString { get; set; }

        /// <inheritdoc/>
        [DataMember(Order = 3)]
        public int Id { get; set; }

        /// <inheritdoc/>
        [DataMember(Order = 4)]
        public int FkIdPrestation { get; set; }

        /// <inheritdoc/>
        [DataMember(Order = 5)]
        public short TypeJalon { get; set; }

        /// <inheritdoc/>
        [DataMember(Order = 6)]
        public DateTime? DatePrevue { get; set; }

        /// <inheritdoc/>
        [DataMember(Order = 1)]
        public DateTime? DateRealisee { get; set; }

        /// <inheritdoc/>
        [DataMember(Order = 7)]
        public DateTime? DateRealiseeUpdated { get; set; }

        /// <inheritdoc/>
        
        [DataMember(Order = 8)]
        
        public string DateRealiseeUpdator { get; set; }

        /// <inheritdoc/>
        [DataMember(Order = 9)]
        public int TypePrestationOsr { get; set; }

        /// <summary>
        /// Formats the jalon name with both dates as day/month/year, using the current culture's
        /// date separator. A missing date prints as an empty string, so a jalon with only a planned
        /// date ends in "DateRéalisée ".
        /// </summary>
        public override string ToString()
            => string.Format("{0} : DatePrévue {1:dd/MM/yyyy}, DateRéalisée {2:dd/MM/yyyy}", this.TypeJalonString,
                this.DatePrevue?.Date, this.DateRealisee?.Date);
    }
}

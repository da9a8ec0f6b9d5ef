/*
 * Holds the six Hc/Hp readings of one meter, keyed by FkIdCompteur, and serves as both the model
 * and the view-model form, with constructors that copy from either interface.
 */
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using belvaRix.Contracts.Interfaces.FicheComptage.ViewModel;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [DataContract]
    [ProtobufCompatible]
    public class Index : IIndex, IIndexViewModel
    {
        public Index()
        { }

        /// <summary>
        /// Sets only the meter key; all six readings stay null.
        /// </summary>
        public Index(int idCompteur) => this.FkIdCompteur = idCompteur;

        /// <summary>
        /// Chains to the key constructor, then copies the six readings. Because Index implements
        /// both IIndex and IIndexViewModel, passing an Index variable to new Index(...) is
        /// ambiguous and needs a cast to one of the interfaces.
        /// </summary>
        public Index(IIndex index)
            : this(index.FkIdCompteur)
        {
            this.BlancHc = index.BlancHc;
            this.BlancHp = index.BlancHp;
            this.BleuHc = index.BleuHc;
            this.BleuHp = index.BleuHp;
            this.RougeHc = index.RougeHc;
            this.RougeHp = index.RougeHp;
        }

        /// <summary>
        /// Same copy as above, from the view-model side; a null argument throws when FkIdCompteur
        /// is read for the chained call.
        /// </summary>
        public Index(IIndexViewModel indexVm)
            : this(indexVm.FkIdCompteur)
        {
            this.BlancHc = indexVm.BlancHc;
            this.BlancHp = indexVm.BlancHp;
            this.BleuHc = indexVm.BleuHc;
            this.BleuHp = indexVm.BleuHp;
            this.RougeHc = indexVm.RougeHc;
            this.RougeHp = indexVm.RougeHp;
        }

        /// <inheritdoc />
        [DataMember(Order = 1)]
        public int FkIdCompteur { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 2)]
        public int? BlancHc { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 3)]
        public int? BlancHp { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 4)]
        public int? BleuHc { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 5)]
        public int? BleuHp { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 6)]
        public int? RougeHc { get; set; }

        /// <inheritdoc />
        [DataMember(Order = 7)]
        public int? RougeHp { get; set; }
    }
}

/*
 * Summary of one prestation, as listed in attachment results: its id, company name, prestation
 * number, typed kind and state, and whether an intervenant may modify it.
 */
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum.Branchement;
using belvaRix.Contracts.Interfaces;
using System.Runtime.Serialization;

namespace belvaRix.Contracts.Model.FicheComptage
{
    [ProtobufCompatible]
    [DataContract]
    public class PrestationApi : IPrestationApi
    {
        [DataMember(Order = 1)]
        public int Id { get; set; }

        [DataMember(Order = 2)]
        public string EntrepriseName { get; set; }

        [DataMember(Order = 3)]
        public string NumeroPrestationOsr { get; set; }

        [DataMember(Order = 4)]
        public TypePrestationPposr TypePrestationTyped { get; set; }

        [DataMember(Order = 5)]
        public EtatPrestationPposrEnum EtatPrestation { get; set; }

        [DataMember(Order = 6)]
        public bool IsModifiableByIntervenant { get; set; }
    }
}

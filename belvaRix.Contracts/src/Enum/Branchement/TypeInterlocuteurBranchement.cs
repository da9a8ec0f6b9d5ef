/*
 * Numbers six interlocutor roles from 1 to 6, each paired with a French label through
 * DescriptionPortable. No member is 0, so a default value matches no role.
 */
using System;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.Branchement
{
    public enum TypeInterlocuteurBranchement
    {
        [DescriptionPortable(description: "Demandeur")]
        Demandeur = 1,

        [DescriptionPortable(description: "Interlocuteur Technique")]
        InterlocuteurTechnique = 2,

        [DescriptionPortable(description: "Tiers mandaté / autorisé")]
        TiersMandate = 3,

        [DescriptionPortable(description: "Emetteur de la prestation")]
        EmetteurPrestation = 4,

        [DescriptionPortable(description: "Chargé d'affaire")]
        ChargeAffaire = 5,

        [DescriptionPortable(description: "Chargé d'étude")]
        ChargeEtude = 6
    }
}

/*
 * A flags enum of tasks, each a distinct power of two with a French display label, so tasks
 * combine by bitwise OR; for example, PoseCompteur | DeposeCompteur is 10.
 */
using belvaRix.Contracts.Attributes;
using System;

namespace dralaVia.Mobile.Models
{
    [Flags]
    public enum TypeTachesAEffectuer
    {
        [EnumDisplayName("Pose d'un disjoncteur")]
        PoseDisjoncteur = 1,
        [EnumDisplayName("Pose d'un compteur")]
        PoseCompteur = 2,
        [EnumDisplayName("Dépose d'un disjoncteur")]
        DeposeDisjoncteur = 4,
        [EnumDisplayName("Dépose d'un compteur")]
        DeposeCompteur = 8,
        [EnumDisplayName("Organe de coupure")]
        OrganeCoupure = 16,
        [EnumDisplayName("CONSUEL")]
        Consuel = 32
    }
}

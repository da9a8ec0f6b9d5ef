/*
 * Works types, each with a display label; None = 0 is shown as "Aucun" and the other values run
 * from 1 to 16 in declaration order. Two pairs are told apart only by their labels: AC_SMC and
 * AC_AMC differ on whether the column is modified, and MODP and MODPSP on PDR.
 */
using System;
using belvaRix.Contracts.Attributes;

namespace belvaRix.Contracts.Enum.FicheComptage
{
    public enum TypeTravauxEnum
    {
        [EnumDisplayName("Aucun")]
        None = 0,

        [EnumDisplayName("Individuel")]
        INDSOU = 1,

        [EnumDisplayName("Individuel injection et soutirage")]
        IND_IS = 2,

        [EnumDisplayName("Branchement collectif neuf")]
        BCN = 3,

        [EnumDisplayName("Ajout d'un compteur sans modification de la colonne (sans changement du distributeur)")]
        AC_SMC = 4,

        [EnumDisplayName("Ajout d'un compteur avec modification de la colonne (avec changement du distributeur)")]
        AC_AMC = 5,

        [EnumDisplayName("Modification de branchement (tracé, esthétique)")]
        MODT = 6,

        [EnumDisplayName("Modification de branchement (Changement de puissance avec PDR)")]
        MODP = 7,

        [EnumDisplayName("Modification de branchement (Changement de puissance sans PDR)")]
        MODPSP = 8,

        [EnumDisplayName("Modification de branchement collectif")]
        MODC = 9,

        [EnumDisplayName("Suppression de branchement")]
        MODS = 10,

        [EnumDisplayName("Pose sans Mise en service")]
        POSE = 11,

        [EnumDisplayName("Pose avec Mise en service")]
        POSEMES = 12,

        [EnumDisplayName("Dépose avec Résiliation")]
        DEPOSERES = 13,

        /// <summary>
        /// The last three values (14 to 16) add injection and production cases after the removal
        /// entry DEPOSERES (13).
        /// </summary>
        [EnumDisplayName("Ajout de production hors FCS")]
        AJ_FCS = 14,

        [EnumDisplayName("Ajout injection sur branchement existant")]
        AJ_INJ = 15,

        [EnumDisplayName("Individuel Injection")]
        INDINJ = 16
    }
}

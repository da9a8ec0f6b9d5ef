/*
 * Six relative working-day offsets, ordered from two days back to three days ahead, each with a
 * French EnumDisplayName label; Today has the value 2.
 */
using belvaRix.Contracts.Attributes;

namespace dralaVia.Mobile.Models
{
    public enum RelativeDate
    {
        [EnumDisplayName("Il y a 2 jours ouvrés")]
        DMinus2,
        [EnumDisplayName("Dernier jour ouvré")]
        Yesterday,
        [EnumDisplayName("Aujourd'hui")]
        Today,
        [EnumDisplayName("Prochain jour ouvré")]
        Tomorrow,
        [EnumDisplayName("Dans 2 jours ouvrés")]
        DPlus2,
        [EnumDisplayName("Dans 3 jours ouvrés")]
        DPlus3
    }
}

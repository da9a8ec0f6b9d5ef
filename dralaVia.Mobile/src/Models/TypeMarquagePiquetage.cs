/*
 * Numbering starts at 1, so Travaux is 2 and Etude is 3, and the value 0 names no member.
 */
namespace dralaVia.Mobile.Models
{
    public enum TypeMarquagePiquetage
    {
        NonDefini = 1,
        Travaux,
        Etude
    }
}

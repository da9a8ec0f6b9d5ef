/*
 * Four tab identifiers numbered 0 to 3 in order, so Apercu is the default.
 */
namespace dralaVia.Mobile.Models
{
    public enum AffaireTabbedPageEnum
    {
        Apercu,
        Contacts,
        PointsArrets,
        Controles
    }
}

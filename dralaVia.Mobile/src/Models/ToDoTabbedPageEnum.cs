/*
 * Three tab identifiers numbered 0 to 2, with PointsArrets as the default value.
 */
namespace dralaVia.Mobile.Models
{
    public enum ToDoTabbedPageEnum
    {
        PointsArrets,
        Contacts,
        MarquagePiquetage
    }
}

/*
 * Five to-do kinds numbered 0 to 4, with PointDArret as the default value.
 */
namespace dralaVia.Mobile.ViewModels.ToDo
{
    public enum ToDoType
    {
        PointDArret,
        NonConformiteBloquante,
        NonConformiteNonBloquante,
        Contact,
        MarquagePiquetage
    }
}

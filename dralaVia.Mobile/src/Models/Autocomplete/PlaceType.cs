/*
 * Six place categories numbered 0 to 5, so default(PlaceType) is All.
 */
namespace dralaVia.Mobile.Models.Autocomplete
{
    public enum PlaceType
    {
        All,
        Geocode,
        Address,
        Establishment,
        Regions,
        Cities
    }
}

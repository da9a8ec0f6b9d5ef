/*
 * Explicit values 0 to 3 fix each member's number even if the declaration order changes.
 */
namespace dralaVia.Mobile.Models.Map
{
    public enum MapApplication
    {
        Apple = 0,
        GoogleMap = 1,
        Waze = 2,
        HereMaps = 3
    }
}

/*
 * Three range choices numbered 0 to 2, with All as the default value.
 */
namespace dralaVia.Mobile.Models
{
    public enum JalonsRangeEnum
    {
        All,
        J4ToJ7,
        JlOnly
    }
}

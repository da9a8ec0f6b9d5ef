/*
 * Sort direction, with Ascending = 0 as the default value.
 */
namespace belvaRix.Contracts.Enum
{
    public enum OrderDirection
    {
        Ascending = 0,
        Descending = 1
    }
}

/*
 * Treats an int as a bit set of columns. The two ref methods set or clear bits in the caller's own
 * variable and return the result, and the count method reports how many bits are set.
 */
using System;
using System.Linq;

namespace belvaRix.Contracts.Extensions
{
    public static class FlagExtensions
    {           
        public static int AddColumn(this ref int flags, int toAdd)
        {
            flags = flags | toAdd;
            return flags; 
        }

        public static int RemoveColumn(this ref int flags, int toRemove)
        {
            flags = flags & ~toRemove;
            return flags;
        }

        public static int HowManyColumns(this int flags)
        {
            // Counts the 1 digits of the binary text, so 0b0111 gives 3. A negative value counts
            // all set bits of its 32-bit two's-complement form.
            return Convert.ToString(flags, 2).ToCharArray().Count(c => c == '1');
        }
    }
}

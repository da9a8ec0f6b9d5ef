/*
 * Tests whether an enum value equals any of the given values; values of different enum types never
 * match, even when their numbers are equal.
 */
using System;
using System.Linq;

namespace belvaRix.Contracts.Extensions
{
    public static class EnumExtensions
    {
        public static bool IsOneOf(this System.Enum value, params System.Enum[] possiblesValues)
        {
            return possiblesValues.Contains(value);
        }
    }
}

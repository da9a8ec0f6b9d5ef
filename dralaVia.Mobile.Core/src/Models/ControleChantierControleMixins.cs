/*
 * Tells whether a user may edit an IControleChantierControle: only when its Status is InProgress
 * or Rejected, and only for its author.
 */
using belvaRix.Contracts;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Models
{
    public static class ControleChantierControleMixins
    {
        public static bool IsWritable(this IControleChantierControle c, IApplicationUser u)
        {
            if (c == null) return false;
            if (u == null) return false;

            switch (c.Status)
            {
                case (int)ControleChantierStateEnum.InProgress:
                case (int)ControleChantierStateEnum.Rejected:
                    // Guid.ToString gives lowercase hyphenated text and the comparison is exact,
                    // so AuthorId must be stored in that form.
                    return c.AuthorId == u.Id.ToString();

                default: return false;
            }
        }
    }
}

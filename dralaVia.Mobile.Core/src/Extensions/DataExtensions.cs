/*
 * Deletes every entity of a set that matches a predicate and reports how many were matched.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq;
using System.Linq.Expressions;

namespace dralaVia.Mobile.Core.Extensions
{
    public static class DataExtensions
    {
        public static int RemoveRange<TEntity>(this DbSet<TEntity> entities, Expression<Func<TEntity, bool>> predicate) where TEntity : class
        {
            // ToArray runs the query now; RemoveRange only marks these entities for deletion,
            // which takes effect when the context saves changes.
            var todelete = entities.Where(predicate).ToArray();
            if (todelete.Length > 0)
                entities.RemoveRange(todelete);

            return todelete.Length;
        }
    }
}

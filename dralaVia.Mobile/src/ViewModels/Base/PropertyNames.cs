using System;
using System.Linq.Expressions;

namespace dralaVia.Mobile.ViewModels.Base
{
    /// <summary>
    /// Name of the property that a lambda such as () => Title reads, for change notifications.
    /// </summary>
    public static class PropertyNames
    {
        public static string Of<T>(Expression<Func<T>> property)
        {
            var body = property.Body is UnaryExpression unary ? unary.Operand : property.Body;
            if (body is MemberExpression member) return member.Member.Name;
            throw new ArgumentException("The expression must read a property, as in () => Name.", nameof(property));
        }
    }
}

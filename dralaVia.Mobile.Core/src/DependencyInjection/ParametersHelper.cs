/*
 * Builds Autofac named parameters called "type" whose value is a type's short name or a given
 * string.
 */
using System;
using Autofac;

namespace dralaVia.Mobile.Core.DependencyInjection
{
    public static class ParametersHelper
    {
        public static NamedParameter NamedTypeFor(Type t) => NamedTypeFor(t.Name);

        public static NamedParameter NamedTypeFor(string name) => new NamedParameter("type", name);
    }
}

/*
 * Field-only attribute that tags a field with an OGED document model type, fixed at construction
 * and read-only.
 */
using belvaRix.Contracts.Enum;

namespace belvaRix.Contracts.Attributes
{
    using System;

    [AttributeUsage(AttributeTargets.Field)]
    public class OgedTypeModelAttribute : Attribute
    {

        public OgedTypeModelAttribute(TypeModeleDocumentOgedEnum typeCode)
        {
            TypeModele = typeCode;
        }

        public TypeModeleDocumentOgedEnum TypeModele { get; }
    }
}

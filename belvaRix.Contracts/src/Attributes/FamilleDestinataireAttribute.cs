using System;
using belvaRix.Contracts.Enum.Echanges;

namespace belvaRix.Contracts.Attributes
{
    /// <summary>
    /// Family (internal / external) of a recipient category; read by TypeCategorieDestinataireEnumExtension.GetFamille.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FamilleDestinataireAttribute : Attribute
    {
        public FamilleDestinataireAttribute(FamilleDestinataireEnum value)
        {
            Famille = value;
        }

        public FamilleDestinataireEnum Famille { get; }
    }
}

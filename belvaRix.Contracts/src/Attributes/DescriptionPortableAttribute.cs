using System;

namespace belvaRix.Contracts.Attributes
{
    /// <summary>
    /// Short label of an enum member for the mobile app; read by the DescriptionPortable() extension.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DescriptionPortableAttribute : Attribute
    {
        public DescriptionPortableAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}

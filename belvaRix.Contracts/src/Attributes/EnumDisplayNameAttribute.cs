using System;

namespace belvaRix.Contracts.Attributes
{
    /// <summary>
    /// Label shown for an enum member; read back through reflection (Description).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumDisplayNameAttribute : Attribute
    {
        public EnumDisplayNameAttribute(string displayName)
        {
            Description = displayName;
        }

        public string Description { get; }
    }
}

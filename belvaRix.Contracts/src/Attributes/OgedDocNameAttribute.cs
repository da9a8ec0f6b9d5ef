using System;

namespace belvaRix.Contracts.Attributes
{
    /// <summary>
    /// Name of the document type in OGED; read by OgedEnumHelper.GetOgedDocName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class OgedDocNameAttribute : Attribute
    {
        public OgedDocNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

/*
 * Pairs a Guid with a display name and precomputes SearchName for search, e.g. "ab-cd" becomes "AB
 * CD".
 */
using System;

namespace dralaVia.Mobile.ViewModels.Controles
{
    public class ValideurModel
    {
        public ValideurModel(Guid id, string name)
        {
            Id = id;
            Name = name;
            SearchName = name.ToUpper().Replace('-', ' ');
        }

        public Guid Id { get; set; }
        public string Name { get; set; }

        public string SearchName { get; }
    }
}

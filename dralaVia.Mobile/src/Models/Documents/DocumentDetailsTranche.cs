/*
 * A titled tranche holding folders, with the list starting empty.
 */
using System.Collections.Generic;

namespace dralaVia.Mobile.Models.Documents
{
    public class DocumentDetailsTranche
    {
        public string Title { get; set; }

        public IList<DocumentDetailsFolder> Folders { get; set; } = new List<DocumentDetailsFolder>();
    }
}

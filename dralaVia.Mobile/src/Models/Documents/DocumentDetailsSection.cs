/*
 * A titled section holding tranches and folders; both lists start empty so items can be added
 * without creating them first.
 */
using System.Collections.Generic;

namespace dralaVia.Mobile.Models.Documents
{
    public class DocumentDetailsSection
    {
        public string Title { get; set; }

        public IList<DocumentDetailsTranche> Tranches { get; set; } = new List<DocumentDetailsTranche>();

        public IList<DocumentDetailsFolder>  Folders { get; set; }  = new List<DocumentDetailsFolder>();
    }
}

/*
 * A titled group of remote files; FilesCount is set separately and is not computed from Files.
 */
using System.Collections.Generic;
using dralaVia.Mobile.ViewModels.RemoteFileViewModels;

namespace dralaVia.Mobile.Models.Documents
{
    public class DocumentDetailsFolder
    {
        public string Title { get; set; }

        public IEnumerable<RemoteFileViewModel> Files { get; set; }

        public int FilesCount { get; set; }
    }
}

namespace dralaVia.Mobile.ViewModels.Documents.DocumentList
{
    /// <summary>
    /// One row of a document list: a label, how many documents it holds, and the key of the group
    /// or step it opens (0 when the row opens by its label).
    /// </summary>
    public class DocumentItemViewModel
    {
        public DocumentItemViewModel(string libelle, int count, int etapeKey = 0)
        {
            Libelle = libelle;
            Count = count;
            EtapeKey = etapeKey;
        }

        public string Libelle { get; }

        public int Count { get; }

        public int EtapeKey { get; }
    }
}

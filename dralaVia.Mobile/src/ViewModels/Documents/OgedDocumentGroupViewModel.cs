using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Helpers;

namespace dralaVia.Mobile.ViewModels.Documents
{
    /// <summary>
    /// A connection attachment with the name of its document group ("Plan", "Photo", ...), taken
    /// from its OGED document type, and the number of the service it belongs to.
    /// </summary>
    public class OgedDocumentGroupViewModel
    {
        public OgedDocumentGroupViewModel(OgedPieceJointePpOsrApi ogedPj)
        {
            OgedPj = ogedPj;
            // The type's display name is the OGED model code (plan_doc, photo_doc...), which maps
            // to the group label.
            GroupName = Dictionnaries.GroupeNameFromTypeCodeDoc(EnumHelper.GetEnumDisplayName((TypeCodeDocumentOgedEnum)ogedPj.TypeCodeDoc));
        }

        public OgedPieceJointePpOsrApi OgedPj { get; }

        public string GroupName { get; }

        public string NumeroPrestation => OgedPj.NumeroPrestation;
    }
}

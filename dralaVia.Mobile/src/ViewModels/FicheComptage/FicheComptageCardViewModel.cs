using System;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Helpers.Specific;
using dralaVia.Mobile.Views.CustomElements;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    /// <summary>
    /// Card of one fiche comptage in the home list: its PDL, author, status tag, the "not
    /// synchronised" and "submission to redo online" tags, and the submit button, shown only to a
    /// user allowed to submit for the plaque while the status allows it.
    /// </summary>
    public class FicheComptageCardViewModel : ViewModelBase
    {
        private readonly IFicheComptage _fc;

        public FicheComptageCardViewModel(IFicheComptage fc, bool readyForSubmission, int fkIdPlaque)
        {
            _fc = fc;
            ReadyForSubmission = readyForSubmission;
            ShowSubmitButton = FicheComptageHelper.CanSubmitFromStatutFc(TypeStatutEnum, out _)
                               && FicheComptageHelper.UserHasRightsToSubmit(fkIdPlaque);
        }

        public int Id => _fc.Id;

        public TypeStatutFicheComptage TypeStatutEnum => (TypeStatutFicheComptage) _fc.TypeStatutEnum;

        public SyncStatus SyncStatus => _fc.SyncStatus;

        /// <summary>
        /// A fiche not yet sent to the server shows the "Non synchronisée" tag.
        /// </summary>
        public bool IsLocal => SyncStatus != SyncStatus.Synced;

        public bool ReadyForSubmission { get; }

        public bool ShowSubmitButton { get; }

        public string NumeroPdl => _fc.InformationsGenerales?.NumeroPdl;

        public string NumeroPdlForDisplay => string.IsNullOrEmpty(NumeroPdl) ? "PDL non renseigné" : $"PDL n° {NumeroPdl}";

        public string FicheComptageForDisplay => $"Fiche du {_fc.Modified:dd/MM/yyyy à HH:mm}";

        public bool HasAuthor => !string.IsNullOrEmpty(_fc.Author);

        public string AuthorForDisplay => $"Rédigée par {_fc.Author}";

        public string StatusLibelle => TypeStatutEnum.GetEnumDisplayName();

        public AwesomeChar StatusIcon
        {
            get
            {
                switch (TypeStatutEnum)
                {
                    case TypeStatutFicheComptage.Brouillon:
                        return AwesomeChar.MdcPencil;
                    case TypeStatutFicheComptage.EnCours:
                        return AwesomeChar.FaCheckSquareO;
                    default:
                        return AwesomeChar.FaCheck;
                }
            }
        }

        /// <summary>
        /// The helper gives a resource key for the status; a status it does not know is grey.
        /// </summary>
        public Color StatusColor
        {
            get
            {
                try
                {
                    return (Color) Application.Current.Resources[FicheComptageHelper.GetStatusColor(TypeStatutEnum)];
                }
                catch (ArgumentOutOfRangeException)
                {
                    return Color.Gray;
                }
            }
        }
    }
}

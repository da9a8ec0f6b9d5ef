/*
 * Holds the form state for creating a point d'arrêt: the subject and text fields, the To and Cc
 * recipient lists, and the attachments. The lists of recipients that can still be chosen are
 * rebuilt from CreatePointArretParameters.DestinatairesDefault each time Destinataires or Cc
 * changes. Emptying Destinataires disables Cc and clears it. PointArretService is resolved from
 * the application's Autofac scope for use by derived classes. CreatePointArretParameters must be
 * set before either recipient list changes, because UpdateChoosable reads it.
 */
using Autofac;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model.EchangeInformation;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.PointArret
{
    public class PointArretViewModel : PageViewModelBase
    {
        /// <summary>
        /// Read once, when the instance is created. This requires Application.Current to be the
        /// app's App type at that moment.
        /// </summary>
        private readonly ILifetimeScope _scope = ((App)Application.Current).ApplicationScope;

        /// <summary>
        /// Resolved from the scope on every access rather than cached. The result is null when the
        /// scope is null.
        /// </summary>
        protected IWebServiceEchangePointArret PointArretService => _scope?.Resolve<IWebServiceEchangePointArret>();

        /// <summary>
        /// Supplies DestinatairesDefault, the pool from which both choosable lists are filtered.
        /// </summary>
        private CreatePointArretParameters parameters;
        private ObservableCollection<DestinataireSimple> destinatairesChoosable;
        private ObservableCollection<DestinataireSimple> ccChoosable;

        /// <summary>
        /// The constructor subscribes to CollectionChanged on these initial instances of
        /// Destinataires and Cc.
        /// </summary>
        private ObservableCollection<DestinataireSimple> destinataires = new ObservableCollection<DestinataireSimple>();
        private ObservableCollection<DestinataireSimple> cc = new ObservableCollection<DestinataireSimple>();
        private string objet;
        private string probleme;
        private string solutionProposee;
        private Command<IUploadPieceJointe> takePhotoCommand;
        private Command<IUploadPieceJointe> pickFileCommand;
        private Command<IUploadPieceJointe> deleteCommand;
        private bool ccIsEnabled;

        public CreatePointArretParameters CreatePointArretParameters
        {
            get
            {
                return parameters;
            }
            set
            {
                if (Equals(parameters, value))
                {
                    return;
                }
                parameters = value;
                InvokePropertyChanged(nameof(CreatePointArretParameters));
            }
        }

        public ObservableCollection<DestinataireSimple> DestinatairesChoosable
        {
            get
            {
                return destinatairesChoosable;
            }
            set
            {
                if (Equals(destinatairesChoosable, value))
                {
                    return;
                }
                destinatairesChoosable = value;
                InvokePropertyChanged(nameof(DestinatairesChoosable));
            }
        }

        public ObservableCollection<DestinataireSimple> CcChoosable
        {
            get
            {
                return ccChoosable;
            }
            set
            {
                if (Equals(ccChoosable, value))
                {
                    return;
                }
                ccChoosable = value;
                InvokePropertyChanged(nameof(CcChoosable));
            }
        }

        public ObservableCollection<DestinataireSimple> Destinataires
        {
            get
            {
                return destinataires;
            }
            set
            {
                if (Equals(destinataires, value))
                {
                    return;
                }
                destinataires = value;
                InvokePropertyChanged(nameof(Destinataires));
            }
        }

        public ObservableCollection<DestinataireSimple> Cc
        {
            get
            {
                return cc;
            }
            set
            {
                if (Equals(cc, value))
                {
                    return;
                }
                cc = value;
                InvokePropertyChanged(nameof(Cc));
            }
        }

        public string Objet
        {
            get
            {
                return objet;
            }
            set
            {
                if (string.Equals(objet, value, StringComparison.Ordinal))
                {
                    return;
                }
                objet = value;
                InvokePropertyChanged(nameof(Objet));
            }
        }

        public string Probleme
        {
            get
            {
                return probleme;
            }
            set
            {
                if (string.Equals(probleme, value, StringComparison.Ordinal))
                {
                    return;
                }
                probleme = value;
                InvokePropertyChanged(nameof(Probleme));
            }
        }

        public string SolutionProposee
        {
            get
            {
                return solutionProposee;
            }
            set
            {
                if (string.Equals(solutionProposee, value, StringComparison.Ordinal))
                {
                    return;
                }
                solutionProposee = value;
                InvokePropertyChanged(nameof(SolutionProposee));
            }
        }

        public Command<IUploadPieceJointe> TakePhotoCommand
        {
            get
            {
                return takePhotoCommand;
            }
            private set
            {
                if (Equals(takePhotoCommand, value))
                {
                    return;
                }
                takePhotoCommand = value;
                InvokePropertyChanged(nameof(TakePhotoCommand));
            }
        }

        public Command<IUploadPieceJointe> PickFileCommand
        {
            get
            {
                return pickFileCommand;
            }
            private set
            {
                if (Equals(pickFileCommand, value))
                {
                    return;
                }
                pickFileCommand = value;
                InvokePropertyChanged(nameof(PickFileCommand));
            }
        }

        public Command<IUploadPieceJointe> DeleteCommand
        {
            get
            {
                return deleteCommand;
            }
            private set
            {
                if (Equals(deleteCommand, value))
                {
                    return;
                }
                deleteCommand = value;
                InvokePropertyChanged(nameof(DeleteCommand));
            }
        }

        /// <summary>
        /// Get-only; it changes only through the add and delete commands, and Reply in the derived
        /// class reads it.
        /// </summary>
        public ObservableCollection<IUploadPieceJointe> PiecesJointes { get; } = new ObservableCollection<IUploadPieceJointe>();

        public bool CcIsEnabled
        {
            get
            {
                return ccIsEnabled;
            }
            // Derived classes may set this directly; otherwise it follows whether Destinataires
            // has any entry.
            protected set
            {
                if (ccIsEnabled == value)
                {
                    return;
                }
                ccIsEnabled = value;
                InvokePropertyChanged(nameof(CcIsEnabled));
            }
        }

        public PointArretViewModel()
        {
            // Both properties share one Command instance, and it only adds the IUploadPieceJointe
            // it is given to PiecesJointes.
            TakePhotoCommand = PickFileCommand = new Command<IUploadPieceJointe>(uploadPj => { PiecesJointes.Add(uploadPj); });
            // Removes by equality. Passing an item that is not in the list leaves it unchanged.
            DeleteCommand = new Command<IUploadPieceJointe>(pj => { PiecesJointes.Remove(pj); });
            Destinataires.CollectionChanged += Destinataires_CollectionChanged;
            Cc.CollectionChanged += Cc_CollectionChanged;
        }

        /// <summary>
        /// Cc is enabled only while at least one To recipient exists. Clearing Cc fires
        /// Cc_CollectionChanged, which runs UpdateChoosable, and then this handler runs
        /// UpdateChoosable again.
        /// </summary>
        private void Destinataires_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CcIsEnabled = Destinataires.Any();
            if (!CcIsEnabled)
            {
                Cc.Clear();
            }
            UpdateChoosable();
        }

        private void Cc_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateChoosable();
        }

        /// <summary>
        /// Example: the defaults are A (internal), B (external) and C (internal), Destinataires=[A]
        /// and Cc is empty. Then isIntern=true, DestinatairesChoosable=[C] and CcChoosable=[B, C].
        /// Mail addresses are compared with ordinal, case-sensitive string equality.
        /// </summary>
        private void UpdateChoosable()
        {
            // Si il y a un destinataire, on définit un filtre pour n'afficher que les destinataires internes ou que des destinataires externes
            bool? isIntern = Destinataires.FirstOrDefault()?.IsInterne;

            // A new collection is built each time, so the setter always raises a notification and
            // the view rebinds.
            DestinatairesChoosable = new ObservableCollection<DestinataireSimple>(CreatePointArretParameters.DestinatairesDefault.Where(_ =>
                Destinataires.All(dest => dest.Mail != _.Mail) &&
                Cc.All(dest => dest.Mail != _.Mail)
                && (!isIntern.HasValue || _.IsInterne == isIntern.Value)
            ));

            // Cc choices exclude every address already used in To or Cc, but they are not limited
            // to internal or external recipients.
            CcChoosable = new ObservableCollection<DestinataireSimple>(CreatePointArretParameters.DestinatairesDefault.Where(_ =>
                Destinataires.All(dest => dest.Mail != _.Mail) &&
                Cc.All(dest => dest.Mail != _.Mail)
            ));
        }

        /// <summary>
        /// Acts only when nothing is chosen yet. DestinatairesChoosable must already have been
        /// built by UpdateChoosable, or by direct assignment, before this is called.
        /// </summary>
        protected void SetDefaultDestinataire()
        {
            if (DestinatairesChoosable.Any() && !Destinataires.Any())
            {
                // Adding the recipient fires Destinataires_CollectionChanged, which enables Cc and
                // narrows the To choices to recipients of the same internal or external kind.
                Destinataires.Add(DestinatairesChoosable.First());
            }
        }
    }
}

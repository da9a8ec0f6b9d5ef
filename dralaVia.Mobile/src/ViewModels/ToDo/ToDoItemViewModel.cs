using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using belvaRix.Contracts.Enum.Echanges;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.Echanges;
using belvaRix.Contracts.Repository;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Models;
using dralaVia.Mobile.ViewModels.Affaires;
using Xamarin.Forms;

namespace dralaVia.Mobile.ViewModels.ToDo
{
    /// <summary>
    /// One exchange in a to-do list: a point d'arrêt, a contact, or a marquage-piquetage waiting
    /// for validation, with what its card shows.
    /// </summary>
    public class ToDoItemViewModel : ViewModelBase
    {
        public ToDoItemViewModel(IEchangePointArret pointArret)
        {
            Type = ToDoType.PointDArret;
            PointArret = pointArret;
            Id = pointArret.Id;
            AffaireId = pointArret.IdAffaire;
            NumeroIEP = pointArret.NumeroIEP;
            AffaireTitle = pointArret.TitreAffaire;
            HeaderLibelle = string.IsNullOrEmpty(pointArret.PrestationLibelle) ? pointArret.EtapeLibelle : pointArret.PrestationLibelle;
            Libelle = pointArret.Objet;
            Author = pointArret.Author;
            Date = pointArret.Created;
            IsResolved = pointArret.Reponse != null;
            IsVisibleInAffaire = pointArret.Autorisation != PointArretAutorisationLevelEnum.None;
        }

        public ToDoItemViewModel(IContact contact)
        {
            Type = ToDoType.Contact;
            Contact = contact;
            Id = contact.Id;
            AffaireId = contact.FkIdAffaire;
            NumeroIEP = contact.NumeroIEP;
            AffaireTitle = contact.LibelleAffaire;
            HeaderLibelle = contact.Entreprise;
            Libelle = contact.Objet;
            Author = contact.Author;
            Date = contact.Created;
            IsResolved = contact.Reponse != null || contact.Closed != null;
            IsVisibleInAffaire = contact.CanViewContactPa;
        }

        public ToDoItemViewModel(IMarquagePiquetage marquagePiquetage)
        {
            Type = ToDoType.MarquagePiquetage;
            Id = marquagePiquetage.Id;
            AffaireId = marquagePiquetage.FkIdAffaire;
            Libelle = string.IsNullOrEmpty(marquagePiquetage.Lieu) ? marquagePiquetage.GuichetUnique : marquagePiquetage.Lieu;
            Author = marquagePiquetage.Author;
            Date = marquagePiquetage.Created;
            IsVisibleInAffaire = true;
        }

        public ToDoType Type { get; }

        public int Id { get; }

        public int AffaireId { get; }

        public IEchangePointArret PointArret { get; }

        public IContact Contact { get; }

        /// <summary>
        /// Affaire number; for a marquage-piquetage it is known once LoadAffaire has run.
        /// </summary>
        public string NumeroIEP { get; private set; }

        public string AffaireTitle { get; }

        public string HeaderLibelle { get; }

        public string Libelle { get; }

        public string Author { get; }

        public DateTime Date { get; }

        public bool IsResolved { get; }

        /// <summary>
        /// False when the user may not see the exchange on its affaire; the card is then greyed.
        /// </summary>
        public bool IsVisibleInAffaire { get; }

        /// <summary>
        /// The user's marquage-piquetage write rights on the affaire, known once LoadAffaire has
        /// run.
        /// </summary>
        public Dictionary<TypeMarquagePiquetage, bool> CanWrite { get; private set; } = AffaireDetailsViewModel.CanWriteMarquagePiquetage(null);

        /// <summary>
        /// Reads the item's affaire for its number and the user's rights on it.
        /// </summary>
        public async Task LoadAffaire()
        {
            var affaire = await ((App)Application.Current).ApplicationScope.Resolve<IAffaireService>().OneAsync(AffaireId);
            if (affaire == null) return;

            NumeroIEP = affaire.NumAffaire;
            CanWrite = AffaireDetailsViewModel.CanWriteMarquagePiquetage(affaire);
        }
    }
}

/*
 * Formats an affaire's start and end of works as display strings, using completed dates before
 * planned ones. Each string stays null when neither of its dates exists, and HasDate is true when
 * at least one does.
 */
using System;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Core.ViewModels;
using JetBrains.Annotations;

namespace dralaVia.Mobile.ViewModels.Affaires
{
    public class AffairePartialViewModel : ViewModelBase
    {
        public AffairePartialViewModel(IAffairePartial affairePartial)
        {
            AffairePartial = affairePartial;
            DateTime? dateDebut;
            if (AffairePartial.DateDebutTravauxRealise != null)
            {
                dateDebut = AffairePartial.DateDebutTravauxRealise;
            }
            else
            {
                dateDebut = AffairePartial.DateDebutTravauxPrevue;
            }

            if (dateDebut != null)
            {
                DateDebut = "Début des travaux : " + dateDebut.Value.ToString("dd/MM/yyyy");
            }

            DateTime? dateFin;
            if (AffairePartial.DateFinTravauxRealise != null)
            {
                dateFin = AffairePartial.DateFinTravauxRealise;
            }
            else
            {
                dateFin = AffairePartial.DateFinTravauxPrevue;
            }

            if (dateFin != null)
            {
                DateFin = "fin estimée : " + dateFin.Value.ToString("dd/MM/yyyy");
            }

            HasDate = dateFin != null || dateDebut != null;
        }

        /// <summary>
        /// Leaves AffairePartial null; Ville and HasGps read it directly, while GetHashCode and
        /// ToString fall back to 0 when it is null.
        /// </summary>
        public AffairePartialViewModel()
        {
        }

        public IAffairePartial AffairePartial { get; }

        public bool HasDate { get; }

        public string DateDebut { get; }

        public string DateFin { get; }
        public string Ville => AffairePartial.CodePostal + " " + AffairePartial.Commune;
        public bool HasGps => AffairePartial.Lat != null && AffairePartial.Lng != null;

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the affaire Id and latitude hashes with XOR, so two entries for the same
                // affaire and latitude hash alike; with no affaire the result is 0.
                return (AffairePartial?.Id.GetHashCode() ?? 0) ^ (AffairePartial?.Lat.GetHashCode() ?? 0);
            }
        }

        [NotNull]
        public override string ToString() => (AffairePartial?.Id.ToString() ?? "0");
    }
}

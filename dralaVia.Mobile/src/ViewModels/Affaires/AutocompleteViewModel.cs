/*
 * Holds one autocomplete suggestion built either from a stored affaire or from a place prediction.
 * An affaire entry gets a title and an address subtitle, plus a distance when both the current
 * position and the affaire's coordinates are known. A prediction entry carries only a title and a
 * placeId, and its Lat and Lng can be set later.
 */
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.Models.Autocomplete;
using Flurl;

namespace dralaVia.Mobile.ViewModels.Affaires
{
    public class AutocompleteViewModel
    {
        public AutocompleteViewModel(IAffairePartial affaire, GpsPosition currentPosition)
        {
            Affaire = affaire;
            if (currentPosition != null && affaire.Lat != null && affaire.Lng != null)
            {
                Distance = currentPosition.DistanceTo(new GpsPosition(affaire));
            }

            Title = affaire.NumAffaire + " " + affaire.Libelle;
            Subtitle = affaire.Adresse + " " + affaire.CodePostal + " " + affaire.Commune;
        }

        public AutocompleteViewModel(AutoCompletePrediction result)
        {
            Title = result.Description;

            placeId = result.PlaceId;
        }

        public IAffairePartial Affaire { get; }
        public string Title { get; }
        public string Subtitle { get; }
        public double? Distance { get; }
        public string placeId { get; }
        public double? Lat { get; set; }
        public double? Lng { get; set; }
    }
}

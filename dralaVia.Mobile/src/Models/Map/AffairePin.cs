/*
 * Pairs a map pin at given coordinates with the business item it stands for. Each constructor
 * fills only one of AffaireCluster and AffairePartial and leaves the other null, and neither sets
 * Id or Url.
 */
using belvaRix.Contracts.Interfaces;
using Xamarin.Forms.Maps;

namespace dralaVia.Mobile.Models.Map
{
    public class AffairePin
    {
        public AffairePin(double latitude, double longitude, IAffaireCluster affaireCluster)
        {
            AffaireCluster = affaireCluster;

            Pin = new Pin
            {
                Position = new Position(latitude, longitude)
            };
        }

        public AffairePin(double latitude, double longitude, IAffairePartial affairePartial)
        {
            AffairePartial = affairePartial;

            Pin = new Pin
            {
                Position = new Position(latitude, longitude),
            };
        }

        public Pin Pin { get; set; }
        public string Id { get; set; }
        public string Url { get; set; }
        public IAffaireCluster AffaireCluster { get; set; }
        public IAffairePartial AffairePartial { get; set; }
    }
}

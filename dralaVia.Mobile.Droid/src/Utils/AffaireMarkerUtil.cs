/*
 * Builds Google Maps marker options for an affaire, with its number as title, a snippet made from
 * its label, project manager and address, and an icon chosen by its state. Icons are converted
 * from image sources to bitmaps asynchronously and cached in a static dictionary, so affaires that
 * share a key share one descriptor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Maps.Model;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces;
using dralaVia.Mobile.Converters;
using dralaVia.Mobile.Droid.Extensions;

namespace dralaVia.Mobile.Droid.Utils
{
    public static class AffaireMarkerUtil
    {
        public static async Task<MarkerOptions> GetMarkerForAffaire(Context ctx, IAffairePartial aff)
        {
            if (aff == null) throw new ArgumentNullException(nameof(aff));

            // An affaire missing either coordinate gets no marker, and the caller receives null
            // rather than an exception.
            if (!aff.Lat.HasValue || !aff.Lng.HasValue) return null;

            var snipp = new StringBuilder();

            if (!string.IsNullOrWhiteSpace(aff.Libelle))
                snipp.Append(aff.Libelle.Trim())
                    .AppendLine();

            if (!string.IsNullOrWhiteSpace(aff.NomCP))
                snipp.AppendFormat("Chargé(e) de projet : {0}", aff.NomCP.Trim())
                     .AppendLine();

            // The address line is always written, even when Adresse is null, and is followed by a
            // line of CodeInsee and Commune separated by a space.
            snipp.AppendFormat("Adresse : {0}", aff.Adresse?.Trim())
                 .AppendLine()
                 .Append(aff.CodeInsee)
                 .Append(" ")
                 .Append(aff.Commune);

            var colorMarker = await GetAffaireMarkerBitmapDescriptor(ctx, aff);
            using (var latLng = new LatLng(aff.Lat.Value, aff.Lng.Value))
            {
                var marker = new MarkerOptions()
                    .SetTitle(aff.NumAffaire)
                    .SetSnippet(snipp.ToString())
                    .SetIcon(colorMarker)
                    .SetPosition(latLng);

                return marker;
            }
        }

        private static readonly IDictionary<string, BitmapDescriptor> DescriptorCache = new System.Collections.Concurrent.ConcurrentDictionary<string, BitmapDescriptor>();

        public static async Task<BitmapDescriptor> GetAffaireMarkerBitmapDescriptor(Context ctx, IAffairePartial aff)
        {
            // The key joins IsMine, whether IsAffaireEncours() is true, and TypeDossier with
            // colons, so only these three values decide which icon is used.
            var key = $"{aff.IsMine}:{aff.IsAffaireEncours() == true}:{aff.TypeDossier}";

            // A cached descriptor is reused only while its Java handle is non-zero; otherwise the
            // bitmap is rebuilt and the entry is overwritten.
            if (DescriptorCache.ContainsKey(key) && DescriptorCache[key].Handle != IntPtr.Zero) return DescriptorCache[key];

            var imageS = AffaireImageSourceConverter.GetAffaireMarker(aff);
            var bmp = await imageS.ToBitmap(ctx);

            DescriptorCache[key] = BitmapDescriptorFactory.FromBitmap(bmp);

            return DescriptorCache[key];
        }

        /// <summary>
        /// Not cached: each call converts the red marker image again and creates a new descriptor.
        /// </summary>
        public static async Task<BitmapDescriptor> GetRedBitmapDescriptor(Context ctx)
        {
            var redMarkerS = AffaireImageSourceConverter.GetRedMarker();
            var redMarkerB = await redMarkerS.ToBitmap(ctx);

            return BitmapDescriptorFactory.FromBitmap(redMarkerB);
        }
    }
}

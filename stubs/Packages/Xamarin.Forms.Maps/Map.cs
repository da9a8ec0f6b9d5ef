// Stand-in for Xamarin.Forms.Maps.Map (package Xamarin.Forms.Maps, not served here). The platform
// renderer (stubs/Android MapRenderer) listens for the "MapMoveToRegion" message, as the real one
// does, and reports what it shows through SetVisibleRegion.
using System;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
        public const string MoveToRegionMessage = "MapMoveToRegion";

        public Map()
        {
            VerticalOptions = HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        /// <summary>The last region asked for by MoveToRegion (a renderer created later starts there).</summary>
        public MapSpan LastMoveToRegion { get; private set; }

        /// <summary>The region the renderer shows; null until it reports one.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            LastMoveToRegion = mapSpan ?? throw new ArgumentNullException(nameof(mapSpan));
            MessagingCenter.Send(this, MoveToRegionMessage, mapSpan);
        }

        /// <summary>Called by the renderer when the shown region changes.</summary>
        public void SetVisibleRegion(MapSpan value)
        {
            if (value == null || value == VisibleRegion) return;
            OnPropertyChanging(nameof(VisibleRegion));
            VisibleRegion = value;
            OnPropertyChanged(nameof(VisibleRegion));
        }
    }
}

using System.Collections.Generic;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;
using dralaVia.Mobile.Models.Map;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace dralaVia.Mobile.Views.CustomElements
{
    /// <summary>
    /// The affaires' map. The page binds the pins, the visible zone and position, the selected
    /// cluster and the dragged marker's position; the platform renderer draws the pins and calls
    /// back RaiseMapZoneUpdated / RaiseAffaireSelected, and moves a marker on MoveAffaireEvent.
    /// </summary>
    public class CustomMap : Map
    {
        public delegate void MapZoneUpdatedHandler(MapZone zone);
        public delegate void AffaireSelectedHandler(IAffairePartial affairePartial);
        public delegate void MoveAffaireHandler(IAffairePartial affairePartial, bool move);

        public static readonly BindableProperty CustomPinsProperty = BindableProperty.Create(nameof(CustomPins), typeof(IEnumerable<AffairePin>), typeof(CustomMap), null);
        public static readonly BindableProperty MapZoneProperty = BindableProperty.Create(nameof(MapZone), typeof(MapZone), typeof(CustomMap), null, BindingMode.TwoWay);
        public static readonly BindableProperty MapPositionProperty = BindableProperty.Create(nameof(MapPosition), typeof(MapPosition), typeof(CustomMap), null, BindingMode.TwoWay);
        public static readonly BindableProperty SelectedAffaireClusterProperty = BindableProperty.Create(nameof(SelectedAffaireCluster), typeof(IAffaireCluster), typeof(CustomMap), null, BindingMode.TwoWay);
        public static readonly BindableProperty MarkerPositionProperty = BindableProperty.Create(nameof(MarkerPosition), typeof(ApiLatLng), typeof(CustomMap), null, BindingMode.TwoWay);

        /// <summary>
        /// The visible zone changed (the camera stopped after a pan or zoom).
        /// </summary>
        public event MapZoneUpdatedHandler MapZoneUpdated;

        /// <summary>
        /// An affaire's marker or its info window was tapped.
        /// </summary>
        public event AffaireSelectedHandler AffaireSelected;

        /// <summary>
        /// Asks the renderer to make an affaire's marker draggable (move) or fixed again.
        /// </summary>
        public event MoveAffaireHandler MoveAffaireEvent;

        public IEnumerable<AffairePin> CustomPins
        {
            get => (IEnumerable<AffairePin>)GetValue(CustomPinsProperty);
            set => SetValue(CustomPinsProperty, value);
        }

        public MapZone MapZone
        {
            get => (MapZone)GetValue(MapZoneProperty);
            set => SetValue(MapZoneProperty, value);
        }

        public MapPosition MapPosition
        {
            get => (MapPosition)GetValue(MapPositionProperty);
            set => SetValue(MapPositionProperty, value);
        }

        public IAffaireCluster SelectedAffaireCluster
        {
            get => (IAffaireCluster)GetValue(SelectedAffaireClusterProperty);
            set => SetValue(SelectedAffaireClusterProperty, value);
        }

        /// <summary>
        /// Where the moved marker was dropped.
        /// </summary>
        public ApiLatLng MarkerPosition
        {
            get => (ApiLatLng)GetValue(MarkerPositionProperty);
            set => SetValue(MarkerPositionProperty, value);
        }

        public void RaiseMapZoneUpdated(MapZone zone) => MapZoneUpdated?.Invoke(zone);

        public void RaiseAffaireSelected(IAffairePartial affairePartial) => AffaireSelected?.Invoke(affairePartial);

        public void MoveAffairePosition(IAffairePartial affairePartial, bool move)
        {
            if (affairePartial == null) return;
            MoveAffaireEvent?.Invoke(affairePartial, move);
        }
    }
}

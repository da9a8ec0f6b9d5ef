/*
 * Contract for device services: placing a phone call, opening map directions, listing
 * MapApplication values, and measuring text.
 */
using dralaVia.Mobile.Models.Map;
using System.Collections.Generic;

namespace dralaVia.Mobile.Interfaces
{
    public interface IDeviceFeature
    {
        void PhoneCall(string number);

        /// <summary>
        /// Directions can be requested either by a text label or by a MapApplication value.
        /// </summary>
        void OpenMapDirection(string label, double latitude, double longitude);
        void OpenMapDirection(MapApplication application, double latitude, double longitude);

        IEnumerable<MapApplication> AvailableMapApplications();

        /// <summary>
        /// The fontName argument defaults to null when omitted.
        /// </summary>
        double MeasureTextSize(string text, double width, double fontSize, string fontName = null);
    }
}

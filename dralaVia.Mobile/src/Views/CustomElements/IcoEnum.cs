using System.Collections.Generic;

namespace dralaVia.Mobile.Views.CustomElements
{
    /// <summary>
    /// The application's own pictograms (affaire kinds, actions), drawn with Font Awesome glyphs.
    /// </summary>
    public enum IcoEnum
    {
        None,
        Direction,
        Network,
        Plug,
        Excavator,
        PlugAndExcavator,
        TrafficCone,
        MapEdit
    }

    public static class IcoGlyphs
    {
        private static readonly IReadOnlyDictionary<IcoEnum, string> Glyphs = new Dictionary<IcoEnum, string>
        {
            { IcoEnum.None, string.Empty },
            { IcoEnum.Direction, Glyph(AwesomeChar.FaLocationArrow) },
            { IcoEnum.Network, Glyph(AwesomeChar.FaSitemap) },
            { IcoEnum.Plug, Glyph(AwesomeChar.FaPlug) },
            { IcoEnum.Excavator, Glyph(AwesomeChar.FaTruck) },
            { IcoEnum.PlugAndExcavator, Glyph(AwesomeChar.FaPlug) + Glyph(AwesomeChar.FaTruck) },
            { IcoEnum.TrafficCone, Glyph(AwesomeChar.FaExclamationTriangle) },
            { IcoEnum.MapEdit, Glyph(AwesomeChar.FaPencil) }
        };

        public static string Glyph(AwesomeChar icon) => FontAwesome.Chars.TryGetValue(icon, out var c) ? c.ToString() : string.Empty;

        public static string Glyph(IcoEnum icon) => Glyphs.TryGetValue(icon, out var text) ? text : string.Empty;
    }
}

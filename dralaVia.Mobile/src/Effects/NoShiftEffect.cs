using Xamarin.Forms;

namespace dralaVia.Mobile.Effects
{
    /// <summary>
    /// Keeps every bottom tab's label shown (no shifting); the platform effect is exported by the
    /// Android project as "Belvarix.NoShiftEffect".
    /// </summary>
    public class NoShiftEffect : RoutingEffect
    {
        public const string GroupName = "Belvarix";
        public const string EffectName = "NoShiftEffect";

        public NoShiftEffect() : base(GroupName + "." + EffectName)
        {
        }
    }
}

/*
 * Defines the app's fixed colour palette as static readonly Color values: a brand set,
 * Material-named shade ramps from 050 to 900, and role-named colours for three themes, map
 * markers, exchange states, separators and to-do items, most of which alias earlier entries.
 * Color.FromHex parses each literal once; eight-digit literals read as #AARRGGBB and six-digit
 * ones as opaque #RRGGBB. Static field initializers run in textual order, so every alias must stay
 * below the field it copies or it reads an uninitialised default Color.
 */
using Xamarin.Forms;

namespace dralaVia.Mobile.Views.Utils
{
    /// <summary>
    /// shade color gradients: https://materialui.co/colors/
    /// </summary>
    public static class ThemeColors
    {
        // VALNODEX Colors
        public static readonly Color VALNODEXPrimaryBleu = Color.FromHex("#005EB8");
        public static readonly Color VALNODEXPrimaryBleuFonce = Color.FromHex("#00459F");
        public static readonly Color VALNODEXPrimaryBleuClair = Color.FromHex("#00A3E0");
        public static readonly Color VALNODEXPrimaryVert = Color.FromHex("#CCE821");
        public static readonly Color VALNODEXPrimaryVertFonce = Color.FromHex("#48A23F");
        public static readonly Color VALNODEXSecondaryRose = Color.FromHex("#E03E52");
        public static readonly Color VALNODEXSecondaryViolet = Color.FromHex("#93328E");

        // Material Colors
        public static readonly Color MaterialGrey050 = Color.FromHex("#FFFAFAFA");
        public static readonly Color MaterialGrey100 = Color.FromHex("#FFF5F5F5");
        public static readonly Color MaterialGrey200 = Color.FromHex("#FFEEEEEE");
        public static readonly Color MaterialGrey300 = Color.FromHex("#FFE0E0E0");
        public static readonly Color MaterialGrey400 = Color.FromHex("#FFBDBDBD");
        public static readonly Color MaterialGrey500 = Color.FromHex("#FF9E9E9E");
        public static readonly Color MaterialGrey600 = Color.FromHex("#FF757575");
        public static readonly Color MaterialGrey700 = Color.FromHex("#FF616161");
        public static readonly Color MaterialGrey800 = Color.FromHex("#FF424242");
        public static readonly Color MaterialGrey900 = Color.FromHex("#FF212121");

        public static readonly Color MaterialOrange050 = Color.FromHex("#FFFFF3E0");
        public static readonly Color MaterialOrange100 = Color.FromHex("#FFFFE0B2");
        public static readonly Color MaterialOrange200 = Color.FromHex("#FFFFCC80");
        public static readonly Color MaterialOrange300 = Color.FromHex("#FFFFB74D");
        public static readonly Color MaterialOrange400 = Color.FromHex("#FFFFA726");
        public static readonly Color MaterialOrange500 = Color.FromHex("#FFFF9800");
        public static readonly Color MaterialOrange600 = Color.FromHex("#FFFB8C00");
        public static readonly Color MaterialOrange700 = Color.FromHex("#FFF57C00");
        public static readonly Color MaterialOrange800 = Color.FromHex("#FFEF6C00");
        public static readonly Color MaterialOrange900 = Color.FromHex("#FFE65100");

        public static readonly Color MaterialGreen050 = Color.FromHex("#FFE8F5E9");
        public static readonly Color MaterialGreen100 = Color.FromHex("#FFC8E6C9");
        public static readonly Color MaterialGreen200 = Color.FromHex("#FFA5D6A7");
        public static readonly Color MaterialGreen300 = Color.FromHex("#FF81C784");
        public static readonly Color MaterialGreen400 = Color.FromHex("#FF66BB6A");
        public static readonly Color MaterialGreen500 = Color.FromHex("#FF4CAF50");
        public static readonly Color MaterialGreen600 = Color.FromHex("#FF43A047");
        public static readonly Color MaterialGreen700 = Color.FromHex("#FF388E3C");
        public static readonly Color MaterialGreen800 = Color.FromHex("#FF2E7D32");
        /// <summary>
        /// Six-digit form, so it is opaque like the FF-prefixed shades around it.
        /// </summary>
        public static readonly Color MaterialGreen900 = Color.FromHex("#1b5e20");

        public static readonly Color MaterialRed050 = Color.FromHex("#FFFFEBEE");
        public static readonly Color MaterialRed100 = Color.FromHex("#FFFFCDD2");
        public static readonly Color MaterialRed200 = Color.FromHex("#FFEF9A9A");
        public static readonly Color MaterialRed300 = Color.FromHex("#FFE57373");
        public static readonly Color MaterialRed400 = Color.FromHex("#FFEF5350");
        public static readonly Color MaterialRed500 = Color.FromHex("#FFF44336");
        public static readonly Color MaterialRed600 = Color.FromHex("#FFE53935");
        public static readonly Color MaterialRed700 = Color.FromHex("#FFD32F2F");
        public static readonly Color MaterialRed800 = Color.FromHex("#FFC62828");
        public static readonly Color MaterialRed900 = Color.FromHex("#FFB71C1C");

        /// <summary>
        /// The blue, green and orange sets share the same five role names: Primary, PrimaryDark,
        /// Accent, AccentSuper and Dimmed.
        /// </summary>
        public static readonly Color ThemeBluePrimary = VALNODEXPrimaryBleu;
        public static readonly Color ThemeBluePrimaryDark = VALNODEXPrimaryBleuFonce;
        public static readonly Color ThemeBlueAccent = VALNODEXPrimaryBleuClair;
        public static readonly Color ThemeBlueAccentSuper = VALNODEXPrimaryVert;
        /// <summary>
        /// Dimmed keeps the blue Primary's RGB 005EB8 with alpha 0x14 = 20/255, about 8% opacity,
        /// giving a faint tint.
        /// </summary>
        public static readonly Color ThemeBlueDimmed = Color.FromHex("#14005eb8");

        /// <summary>
        /// The green and orange themes take shade 600 as Primary, 900 as PrimaryDark and 500 as
        /// Accent from their own ramp, while AccentSuper borrows a brand colour.
        /// </summary>
        public static readonly Color ThemeGreenPrimary = MaterialGreen600;
        public static readonly Color ThemeGreenPrimaryDark = MaterialGreen900;
        public static readonly Color ThemeGreenAccent = MaterialGreen500;
        public static readonly Color ThemeGreenAccentSuper = VALNODEXPrimaryBleuClair;
        /// <summary>
        /// Alpha 0x19 = 25/255, about 10%, over 43A047, the RGB of MaterialGreen600 and so of the
        /// green Primary.
        /// </summary>
        public static readonly Color ThemeGreenDimmed = Color.FromHex("#1943a047");

        public static readonly Color ThemeOrangePrimary = MaterialOrange600;
        public static readonly Color ThemeOrangePrimaryDark = MaterialOrange900;
        public static readonly Color ThemeOrangeAccent = MaterialOrange500;
        public static readonly Color ThemeOrangeAccentSuper = VALNODEXPrimaryVert;
        /// <summary>
        /// The same 10% alpha over FB8C00, the RGB of MaterialOrange600, which is the orange
        /// Primary.
        /// </summary>
        public static readonly Color ThemeOrangeDimmed = Color.FromHex("#19fb8c00");

        /// <summary>
        /// Each marker colour equals one theme colour: the blue Primary, and the green and orange
        /// 500 shades that serve as those themes' Accents.
        /// </summary>
        public static readonly Color MarkerAffaireVALNODEX = VALNODEXPrimaryBleu;
        public static readonly Color MarkerAffaireEr = MaterialGreen500;
        public static readonly Color MarkerAffaireBrcht = MaterialOrange500;

        /// <summary>
        /// Editing MaterialGrey300, MaterialRed800 or MaterialGrey400 also recolours these three,
        /// since they copy those values when the class initialises.
        /// </summary>
        public static readonly Color EchangeTraite = MaterialGrey300;
        public static readonly Color EchangeDirty = MaterialRed800;
        public static readonly Color SeparatorColor = MaterialGrey400;

        /// <summary>
        /// The to-do colours are standalone literals rather than aliases of the ramps above.
        /// </summary>
        public static readonly Color ToDoRedColor = Color.FromHex("#FFB00020");
        public static readonly Color ToDoBlueColor = Color.FromHex("#FF41536D");
        public static readonly Color ToDoLightRedColor = Color.FromHex("#FFEEDDE4");
        public static readonly Color ToDoLightBlueColor = Color.FromHex("#FFE2E5EC");
        /// <summary>
        /// Alpha 0x33 = 51/255, 20% opacity.
        /// </summary>
        public static readonly Color ToDoGrayColor = Color.FromHex("#339DA7B2");
        public static readonly Color ToDoGreenColor = Color.FromHex("#FF90C84C");
        public static readonly Color ToDoBackgroundRedColor = Color.FromHex("#1AB00020");
        public static readonly Color ToDoBackgroundGreenColor = Color.FromHex("#1A90C84C");

    }
}

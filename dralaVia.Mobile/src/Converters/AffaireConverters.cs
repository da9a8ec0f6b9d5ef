using System;
using System.Globalization;
using System.Reflection;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Interfaces;
using belvaRix.Models;
using dralaVia.Mobile.Views.Utils;
using Xamarin.Forms;

namespace dralaVia.Mobile.Converters
{
    internal static class TypeDossiers
    {
        public static TypeDossierEnum? From(object value)
        {
            switch (value)
            {
                case null: return null;
                case TypeDossierEnum type: return type;
                case IAffaireMinimum affaire: return (TypeDossierEnum)affaire.TypeDossier;
                default:
                    try { return (TypeDossierEnum)System.Convert.ToInt32(value, CultureInfo.InvariantCulture); }
                    catch (Exception) { return null; }
            }
        }

        public static bool IsBranchement(TypeDossierEnum? type) =>
            type == TypeDossierEnum.VALNODEXBranchement || type == TypeDossierEnum.BranchementPposr;
    }

    /// <summary>
    /// The colour of an affaire's kind: blue for VALNODEX, green for MOA ER, orange for a
    /// branchement (the map markers' colours).
    /// </summary>
    public class AffaireTintConverter : IValueConverter
    {
        /// <param name="typeDossier">The kind, as a TypeDossierEnum or its number.</param>
        public static Color TintColor(object typeDossier)
        {
            return Tint(TypeDossiers.From(typeDossier));
        }

        private static Color Tint(TypeDossierEnum? typeDossier)
        {
            if (typeDossier == TypeDossierEnum.MOAER) return ThemeColors.MarkerAffaireEr;
            if (TypeDossiers.IsBranchement(typeDossier)) return ThemeColors.MarkerAffaireBrcht;
            return ThemeColors.MarkerAffaireVALNODEX;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => TintColor(TypeDossiers.From(value));

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The map marker of an affaire: the colour of its kind, grey once its works are over.
    /// </summary>
    public class AffaireImageSourceConverter : IValueConverter
    {
        private static readonly Assembly Assembly = typeof(AffaireImageSourceConverter).GetTypeInfo().Assembly;

        public static ImageSource GetAffaireMarker(IAffairePartial affaire)
        {
            string name;
            var type = TypeDossiers.From(affaire);
            if (affaire?.IsAffaireEncours() == false) name = "marker-termine";
            else if (type == TypeDossierEnum.MOAER) name = "marker-er";
            else if (TypeDossiers.IsBranchement(type)) name = "marker-branchement";
            else name = "marker-valnodex";

            return ImageSource.FromResource($"dralaVia.Mobile.Images.{name}.png", Assembly);
        }

        /// <summary>
        /// The marker of an affaire being moved on the map.
        /// </summary>
        public static ImageSource GetRedMarker() => ImageSource.FromResource("dralaVia.Mobile.Images.marker-red.png", Assembly);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => GetAffaireMarker(value as IAffairePartial);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// The label of an affaire's kind on its card's tag.
    /// </summary>
    public class AffaireTypeDossierPrestaConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var type = TypeDossiers.From(value);
            switch (type)
            {
                case null: return string.Empty;
                case TypeDossierEnum.MOAER: return "MOA ER";
                case TypeDossierEnum.VALNODEXBranchement: return "BRANCHEMENT";
                case TypeDossierEnum.VALNODEXPosteSource: return "POSTE SOURCE";
                case TypeDossierEnum.BranchementPposr: return "PPOSR";
                default: return type.Value.ToString().ToUpperInvariant();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

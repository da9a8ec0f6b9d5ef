/*
 * Turns one affaire's jalon data into the display strings, prestation type, status and priority of
 * a single list entry. The constructor fills the subtitle, then the JL-based limit date and
 * priority. The requested range then chooses which jalons feed the text and the type: all dated
 * non-JL jalons, the codes 40 to 79 still to do, or only the type. Every path folds jalons through
 * SetTypePrestationPposr, so the displayed type depends on their TypeJalon order.
 */
using System.Collections.Generic;
using belvaRix.Contracts.Enum.Branchement;
using belvaRix.Contracts.Model;
using belvaRix.Contracts.Model.FicheComptage;
using dralaVia.Mobile.Extensions;
using dralaVia.Mobile.Helpers;
using dralaVia.Mobile.ViewModels;
using JetBrains.Annotations;
using System;
using System.Linq;
using belvaRix.Contracts.Helpers;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using AffaireJalons = belvaRix.Contracts.Model.FicheComptage.AffaireJalons;

namespace dralaVia.Mobile.ViewModels.Affaires
{

    public class AffaireJalonsViewModel
    {
        /// <summary>
        /// TypeJalon code of the JL jalon; it is left out of the jalon lists and read only for the
        /// limit date.
        /// </summary>
        private const short ShortJalonJl = 5;

        /// <summary>
        /// Leaves every property at its default.
        /// </summary>
        public AffaireJalonsViewModel()
        {
        }

        public AffaireJalonsViewModel(AffaireJalons affaireJalons, Models.JalonsRangeEnum jalonsRange)
        {
            AffaireJalons = affaireJalons;
            var affairePartial = affaireJalons.Affaire;
            Affaire = affairePartial;
            AffairePartialViewModel = new AffairePartialViewModel(affairePartial);
            HasGps = affairePartial.Lng.HasValue && affairePartial.Lat.HasValue;
            // Three lines: technique, street address, then postcode and town.
            SubTitle = AffaireJalons.TechniqueBranchement + "\n" + affairePartial.Adresse + "\n" + affairePartial.CodePostal + " " + affairePartial.Commune;

            SetLimiteDateAndPriority(affaireJalons);

            // Any other range value sets neither Jalons nor TypePrestation.
            switch (jalonsRange)
            {
                case Models.JalonsRangeEnum.All:
                    SetAllJalonsAndTypePrestation();
                    break;
                case Models.JalonsRangeEnum.J4ToJ7:
                    SetJalonsAndTypePrestation();
                    break;
                case Models.JalonsRangeEnum.JlOnly:
                    SetJl();
                    break;
            }
        }

        private void SetLimiteDateAndPriority(AffaireJalons affaireJalons)
        {
            if (affaireJalons.Jalons == null || !affaireJalons.Jalons.Any())
            { return; }

            // Only a JL with a completed date counts; without one, LimitDateString and Priority
            // keep their defaults.
            var jalon = affaireJalons.Jalons.FirstOrDefault(x => x.TypeJalon == ShortJalonJl && x.DateRealisee.HasValue);

            if (jalon == null) return;

            DateTime date;
            // A modified date takes precedence over the original, both for the text and for the
            // priority calculation.
            if (jalon.DateRealiseeUpdated.HasValue)
            {
                date = jalon.DateRealiseeUpdated.Value;
                LimitDateString = $"Date limite des travaux (modifiée) (JL) : {jalon.DateRealiseeUpdated:dd/MM/yyyy}";
            }
            else
            {
                date = jalon.DateRealisee.Value;
                LimitDateString = $"Date limite des travaux (JL) : {jalon.DateRealisee:dd/MM/yyyy}";
            }

            Priority = AffairePposrHelper.ComputePriorityFromJl(date);
        }

        private void SetAllJalonsAndTypePrestation()
        {

            // Keeps jalons with a planned or completed date, sorted by TypeJalon so the type fold
            // sees them in code order.
            var jalons = AffaireJalons.Jalons.Where(x=>x.TypeJalon != ShortJalonJl && (x.DatePrevue.HasValue||x.DateRealisee.HasValue)).OrderBy(x=>x.TypeJalon).ToList();
            SetJalons(jalons);
        }

        private void SetJl()
        {
            // Same selection as the All range, but only the prestation type is set and Jalons
            // stays null.
            var jalons = AffaireJalons.Jalons.Where(x=>x.TypeJalon != ShortJalonJl&&(x.DatePrevue.HasValue||x.DateRealisee.HasValue)).OrderBy(x=>x.TypeJalon).ToList();
            SetPrestations(jalons);
        }

        private void SetJalonsAndTypePrestation()
        {
            // Only planned jalons with codes from 40 up to 79 count, so 45 and 79 qualify while 80
            // does not.
            var jalons = AffaireJalons.Jalons.Where(x => x.DatePrevue.HasValue && x.TypeJalon >= 40 && x.TypeJalon<80).OrderBy(x => x.TypeJalon).ToList();
            var jalonsToDo = jalons.Where(x => !x.DateRealisee.HasValue).ToList();

            if (jalonsToDo.Any())
            {
                // Status becomes OnGoing only when some jalons are done but not all; when none is
                // done, Status keeps its default. Example: codes 40, 50 and 60 with only 40 done
                // give OnGoing and list 50 and 60.
                if (jalonsToDo.Count != jalons.Count)
                {
                    Status = BranchementStatus.OnGoing;
                }
                SetJalons(jalonsToDo);
            }
            else
            {
                // Reached when every jalon in range is done or no jalon is in range.
                Status = BranchementStatus.CheckUp;
                Jalons = "Aucun jalon";
                // When no jalon is in range, the type is derived from all of the affaire's jalons
                // instead.
                var typePrestationOsr = jalons.Any()
                    ? jalons.Aggregate(TypePrestationPposr.Inconnue, (current, x) => SetTypePrestationPposr(x, current))
                    : AffaireJalons.Jalons.Aggregate(TypePrestationPposr.Inconnue, (current, x) => SetTypePrestationPposr(x, current));
                TypePrestation = typePrestationOsr;
                TypePrestationString = typePrestationOsr.GetEnumDescription();
            }
        }

        private void SetJalons(IEnumerable<PrestationJalon> jalonsToDo)
        {
            var jalons = string.Empty;
            var currentTypePrestation = TypePrestationPposr.Inconnue;
            foreach (var jalon in jalonsToDo)
            {
                currentTypePrestation = SetTypePrestationPposr(jalon, currentTypePrestation);
                // A jalon with no date yields null, which string concatenation treats as empty.
                jalons += GetJalonDescription(jalon);
            }
            TypePrestation = currentTypePrestation;
            TypePrestationString = currentTypePrestation.GetEnumDescription();
            Jalons = jalons;
        }

        private void SetPrestations(IEnumerable<PrestationJalon> jalonsToDo)
        {
            var currentTypePrestation = TypePrestationPposr.Inconnue;
            foreach (var jalon in jalonsToDo)
            {
                currentTypePrestation = SetTypePrestationPposr(jalon, currentTypePrestation);
            }

            TypePrestation = currentTypePrestation;
            TypePrestationString = currentTypePrestation.GetEnumDescription();
        }
        /// <summary>
        /// Uses the modified completed date first, then the completed date, then the planned one,
        /// and returns null when none is set. The text ends with a newline so that successive
        /// jalons stack.
        /// </summary>
        [ItemCanBeNull]
        private static string GetJalonDescription(IPrestationJalon prestationJalon)
        {
            DateTime date;
            if (prestationJalon.DateRealiseeUpdated != null)
            {
                date = prestationJalon.DateRealiseeUpdated.Value;
            }
            else if (prestationJalon.DateRealisee != null)
            {
                date = prestationJalon.DateRealisee.Value;
            }
            else if (prestationJalon.DatePrevue != null)
            {
                date = prestationJalon.DatePrevue.Value;
            }
            else
            {
                return null;
            }
            var dateString = date.ToString("dd/MM/yyyy");
            try
            {
                // The lookup holds one format string per TypeJalon, filled with the date; a code
                // missing from it gives the "Jalon inconnu" line instead.
                return string.Format(Dictionnaries.JalonToString[prestationJalon.TypeJalon], dateString) + "\n";
            }
            catch (KeyNotFoundException)
            {
                return "Jalon inconnu : " + dateString + "\n";
            }
        }

        /// <summary>
        /// Folds one jalon into the running type. Undefined codes leave the type unchanged, and
        /// Transformation meeting Raccordement in either order gives TransfoRaccordement, which
        /// then sticks. Otherwise the latest jalon's type wins, so Raccordement, Transformation,
        /// Inconnue yields TransfoRaccordement.
        /// </summary>
        private static TypePrestationPposr SetTypePrestationPposr(PrestationJalon prestationJalon, TypePrestationPposr typePrestation)
        {
            if (!Enum.IsDefined(typeof(TypePrestationPposr), prestationJalon.TypePrestationOsr))
            {
                return typePrestation;
            }
            var jalonTypePrestationOsr = (TypePrestationPposr)prestationJalon.TypePrestationOsr;
            if ((jalonTypePrestationOsr == TypePrestationPposr.Transformation && typePrestation == TypePrestationPposr.Raccordement)
                || (jalonTypePrestationOsr == TypePrestationPposr.Raccordement&&typePrestation==TypePrestationPposr.Transformation))
            {
                return TypePrestationPposr.TransfoRaccordement;
            }

            return typePrestation == TypePrestationPposr.TransfoRaccordement ? typePrestation : jalonTypePrestationOsr;
        }

        public AffaireJalons AffaireJalons { get; }
        public IAffairePartial Affaire { get; }
        public AffairePartialViewModel AffairePartialViewModel { get; }
        public string TypePrestationString { get; private set; }

        public TypePrestationPposr TypePrestation { get; private set; }

        public string SubTitle { get; private set; }
        public string LimitDateString { get; private set; }
        public string Jalons { get; private set; }
        public bool HasGps { get; }

        public BranchementStatus Status { get; private set; }

        public BranchementPriority Priority { get; private set; }

    }
}

using System.Collections.Generic;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Model.FicheComptage;
using belvaRix.Contracts.Service.FicheComptage;
using Xunit;

namespace dralaVia.Tests.Contracts
{
    /// <summary>
    /// Rules of FicheComptageValidationService, checked field by field on the model classes the
    /// app fills in.
    /// </summary>
    public class FicheComptageValidationTests
    {
        private const string Obligatoire = "Est obligatoire";
        private const string Incoherent = "La valeur n'est pas cohérente avec le contexte";

        private sealed class Validator : FicheComptageValidationService
        {
        }

        private static FicheComptage Fiche(TypeIntervention? intervention, TypeOperation operation)
            => new FicheComptage
            {
                InformationsGenerales = new InformationsGenerales { TypeIntervention = intervention, TypeOperation = operation },
            };

        [Theory]
        [InlineData(null, Obligatoire)]
        [InlineData("1234", "Doit faire 14 caractères")]
        [InlineData("12345678901234", null)]
        public void NumeroPdl_IsRequiredWithFourteenCharacters(string pdl, string expected)
        {
            var fiche = Fiche(TypeIntervention.BranchementNeuf, TypeOperation.BranchementAvecMade);
            fiche.InformationsGenerales.NumeroPdl = pdl;

            var errors = new Validator().IsValidInformationGeneral(fiche, fiche.InformationsGenerales, _ => _.NumeroPdl);

            Assert.Equal(expected == null ? new string[0] : new[] { expected }, errors);
        }

        [Theory]
        [InlineData(TypeIntervention.BranchementNeuf, TypeOperation.BranchementHorsMade, true)]
        [InlineData(TypeIntervention.BranchementNeuf, TypeOperation.PoseBp, false)]
        [InlineData(TypeIntervention.BranchementProvisoire, TypeOperation.DeposeBp, true)]
        [InlineData(TypeIntervention.ModificationDeBranchement, TypeOperation.DeposeDefinitive, true)]
        [InlineData(null, TypeOperation.ChangementCompteurSurExistant, false)]
        public void TypeOperation_MustMatchTheIntervention(TypeIntervention? intervention, TypeOperation operation, bool valid)
        {
            var fiche = Fiche(intervention, operation);

            var errors = new Validator().IsValidInformationGeneral(fiche, fiche.InformationsGenerales, _ => _.TypeOperation);

            Assert.Equal(valid, errors.Count == 0);
        }

        [Fact]
        public void MissingTypeOperation_IsReportedOnceAsRequired()
        {
            var fiche = Fiche(TypeIntervention.BranchementNeuf, TypeOperation.None);

            var errors = new Validator().IsValidInformationGeneral(fiche, fiche.InformationsGenerales, _ => _.TypeOperation);

            Assert.Equal(new[] { Obligatoire }, errors);
        }

        [Theory]
        [InlineData(TypeOperation.PoseBp, true)]
        [InlineData(TypeOperation.DeposeBp, false)]
        public void BreakerFields_AreRequiredUnlessTheOperationRemovesIt(TypeOperation operation, bool required)
        {
            var fiche = Fiche(TypeIntervention.BranchementProvisoire, operation);
            var disjoncteur = new Disjoncteur();
            var validator = new Validator();

            var errors = new List<string>();
            errors.AddRange(validator.IsValidDisjoncteurPose(fiche, disjoncteur, _ => _.TypeCalibre));
            errors.AddRange(validator.IsValidDisjoncteurPose(fiche, disjoncteur, _ => _.TypeNbPole));

            Assert.Equal(required ? new[] { Obligatoire, Obligatoire } : new string[0], errors);
        }

        [Theory]
        [InlineData(TypeCalibreDisjoncteur.C05A10, TypeReglageDisjoncteurEnum.I05, true)]
        [InlineData(TypeCalibreDisjoncteur.C5A15, TypeReglageDisjoncteurEnum.I05, false)]
        public void BreakerSetting_MustBeOneOfTheCalibreAndPoleCount(TypeCalibreDisjoncteur calibre, TypeReglageDisjoncteurEnum reglage, bool valid)
        {
            var fiche = Fiche(TypeIntervention.BranchementNeuf, TypeOperation.BranchementAvecMade);
            var disjoncteur = new Disjoncteur { TypeCalibre = calibre, TypeNbPole = TypePuissanceSoutirageEnum.M, TypeReglage = reglage };

            var errors = new Validator().IsValidDisjoncteurPose(fiche, disjoncteur, _ => _.TypeReglage);

            Assert.Equal(valid ? new string[0] : new[] { Incoherent }, errors);
        }

        [Theory]
        [InlineData(TypeEmplacementEquipement.Coffret, true)]
        [InlineData(TypeEmplacementEquipement.Cave, false)]
        public void BreakerLocation_MustBeAllowedForBreakers(TypeEmplacementEquipement emplacement, bool valid)
        {
            var fiche = Fiche(TypeIntervention.BranchementNeuf, TypeOperation.BranchementAvecMade);
            var disjoncteur = new Disjoncteur { TypeEmplacement = emplacement };

            var errors = new Validator().IsValidDisjoncteurPose(fiche, disjoncteur, _ => _.TypeEmplacement);

            Assert.Equal(valid ? new string[0] : new[] { Incoherent }, errors);
        }

        /// <summary>
        /// The key of "000000000001" is 97 - 1 = 96; a General Electric breaker built before 2018
        /// is let through with any key.
        /// </summary>
        [Theory]
        [InlineData("000000000001", "96", null, null, new string[0])]
        [InlineData("000000000001", "95", null, null, new[] { "Clé invalide" })]
        [InlineData("000000000001", null, null, null, new[] { Obligatoire, "Clé invalide" })]
        [InlineData("000000000001", "950", null, null, new[] { "Doit faire 2 caractères", "Clé invalide" })]
        [InlineData(null, null, null, null, new string[0])]
        [InlineData("000000000001", "95", "GE", "2015", new string[0])]
        [InlineData("000000000001", "95", "GE", "2019", new[] { "Clé invalide" })]
        public void BreakerKey_MustMatchTheIdentifier(string identifiant, string cle, string constructeur, string annee, string[] expected)
        {
            var fiche = Fiche(TypeIntervention.BranchementNeuf, TypeOperation.BranchementAvecMade);
            var disjoncteur = new Disjoncteur { Identifiant = identifiant, IdentifiantCle = cle, ConstructeurCode = constructeur, Annee = annee };

            var errors = new Validator().IsValidDisjoncteurPose(fiche, disjoncteur, _ => _.IdentifiantCle);

            Assert.Equal(expected, errors);
        }

        [Theory]
        [InlineData(TypeIntervention.BranchementNeuf, TypeOperation.BranchementAvecMade, null, true)]
        [InlineData(TypeIntervention.BranchementNeuf, TypeOperation.BranchementHorsMade, null, false)]
        [InlineData(TypeIntervention.BranchementNeuf, TypeOperation.BranchementHorsMade, "123", true)]
        public void NumeroConsuel_IsRequiredForMadeAndHasFourteenCharacters(TypeIntervention intervention, TypeOperation operation, string numero, bool error)
        {
            var fiche = Fiche(intervention, operation);

            var errors = new Validator().IsValidConsuel(fiche, new Consuel { NumeroConsuel = numero }, _ => _.NumeroConsuel);

            Assert.Equal(error, errors.Count > 0);
        }

        [Theory]
        [InlineData(TypeIntervention.BranchementProvisoire, TypeBpNatureBranchementEnum.None, 1)]
        [InlineData(TypeIntervention.BranchementProvisoire, TypeBpNatureBranchementEnum.FI, 0)]
        [InlineData(TypeIntervention.BranchementNeuf, TypeBpNatureBranchementEnum.None, 0)]
        public void BpNature_IsRequiredOnlyForTemporaryConnections(TypeIntervention intervention, TypeBpNatureBranchementEnum nature, int errorCount)
        {
            var fiche = Fiche(intervention, TypeOperation.PoseBp);
            fiche.BpNatureBranchement = nature;

            Assert.Equal(errorCount, new Validator().IsValidElementTechnique(fiche).Count);
        }
    }
}

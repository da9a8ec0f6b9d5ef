using System.Linq;
using System.Reflection;
using belvaRix.Contracts.Attributes;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Enum.Echanges;
using belvaRix.Contracts.Enum.FicheComptage;
using belvaRix.Contracts.Enum.MarquagePiquetage;
using belvaRix.Contracts.Extensions;
using belvaRix.Contracts.Helpers;
using belvaRix.Contracts.Model;
using Xunit;

namespace dralaVia.Tests.Contracts
{
    /// <summary>
    /// Rules read from the enum attributes (recipient family, OGED document names and models,
    /// conditional descriptions), the attachment download token and the marquage-piquetage
    /// summaries.
    /// </summary>
    public class ContractsRulesTests
    {
        [Theory]
        [InlineData(TypeCategorieDestinataireEnum.Cp, FamilleDestinataireEnum.Interne, "interne")]
        [InlineData(TypeCategorieDestinataireEnum.Entreprise, FamilleDestinataireEnum.Externe, "externe")]
        [InlineData(TypeCategorieDestinataireEnum.None, FamilleDestinataireEnum.None, "")]
        [InlineData((TypeCategorieDestinataireEnum)4, FamilleDestinataireEnum.None, "")]
        public void RecipientCategory_GivesItsFamily(TypeCategorieDestinataireEnum categorie, FamilleDestinataireEnum famille, string css)
        {
            Assert.Equal(famille, categorie.GetFamille());
            Assert.Equal(css, categorie.GetFamilleClassCss());
        }

        [Theory]
        [InlineData(TypeCategorieDestinataireEnum.Entreprise, "Gestion Compte")]
        [InlineData((TypeCategorieDestinataireEnum)4, "")]
        [InlineData(null, "")]
        public void RecipientCategory_DisplaysItsEnumDisplayName(TypeCategorieDestinataireEnum? categorie, string expected)
        {
            Assert.Equal(expected, categorie.Description());
        }

        [Theory]
        [InlineData(TypeCodeDocumentOgedEnum.plan_docMinute, "Plan minute\u00A0(PGOC)")]
        [InlineData(TypeCodeDocumentOgedEnum.NotSet, "-")]
        [InlineData((TypeCodeDocumentOgedEnum)9999, "9999")]
        public void OgedDocName_ComesFromTheAttribute(TypeCodeDocumentOgedEnum code, string expected)
        {
            Assert.Equal(expected, code.GetOgedDocName());
        }

        [Theory]
        [InlineData(null, true)]
        [InlineData(TypeCodeDocumentOgedEnum.plan_docCadastre, true)]
        [InlineData(TypeCodeDocumentOgedEnum.fss_doc, false)]
        [InlineData(TypeCodeDocumentOgedEnum.prestation_doc, false)]
        public void DocumentType_IsModifiableWhenItsModelIsListed(TypeCodeDocumentOgedEnum? code, bool expected)
        {
            Assert.Equal(expected, PiecesJointesTypesHelper.IsTypeDocumentModifiableForUser(code));
        }

        [Theory]
        [InlineData(TypeCodeDocumentOgedEnum.photo_docClient, true)]
        [InlineData(TypeCodeDocumentOgedEnum.doss_tech_rac_net_docFicheComptage, false)]
        [InlineData((TypeCodeDocumentOgedEnum)9999, false)]
        [InlineData(null, false)]
        public void DocumentType_IsDeletableUnlessProtected(TypeCodeDocumentOgedEnum? code, bool expected)
        {
            Assert.Equal(expected, PiecesJointesTypesHelper.IsDeletablePjType(code));
        }

        /// <summary>
        /// The third argument, positional or named order:, is the rank of the value in its picker.
        /// </summary>
        [Theory]
        [InlineData(nameof(TypeReglageDisjoncteurEnum.I1), "C05A10M", "1", 2)]
        [InlineData(nameof(TypeEmplacementEquipement.Coffret), TypeEmplacementEquipementExt.Disjoncteur, "Coffret", 40)]
        public void DescriptionConditional_KeepsDescriptionAndRankPerCondition(string member, string condition, string description, int rang)
        {
            var type = member == nameof(TypeEmplacementEquipement.Coffret) ? typeof(TypeEmplacementEquipement) : typeof(TypeReglageDisjoncteurEnum);
            var attribute = type.GetField(member).GetCustomAttributes<DescriptionConditionalAttribute>()
                .Single(a => Equals(a.Condition, condition));

            Assert.Equal(description, attribute.Description);
            Assert.Equal(rang, attribute.Rang);
        }

        [Fact]
        public void DownloadToken_IsBoundToTheAttachmentAndTheSession()
        {
            var token = TokenValidationHelper.CreateToken("jwt-a", TokenValidationEnum.Download, 42);

            Assert.True(TokenValidationHelper.IsTokenValid("jwt-a", TokenValidationEnum.PieceJointe, 42, token));
            Assert.False(TokenValidationHelper.IsTokenValid("jwt-a", TokenValidationEnum.PieceJointe, 43, token));
            Assert.False(TokenValidationHelper.IsTokenValid("jwt-b", TokenValidationEnum.PieceJointe, 42, token));
            Assert.NotEqual(token, TokenValidationHelper.CreateToken("jwt-a", TokenValidationEnum.Download, 42));
        }

        [Fact]
        public void MarquagePiquetage_ListsEachNatureWithItsChosenTechniques()
        {
            var marquage = new MarquagePiquetage
            {
                TypeNatureTravauxEnum = (int)(TypeNatureTravauxEnum.ForageHorizontal | TypeNatureTravauxEnum.Pose),
                TypeTechniqueEnum = (int)(TypeTechniqueEnum.ForageDirige | TypeTechniqueEnum.TubeOuvert | TypeTechniqueEnum.BriseRoche),
            };

            var sections = marquage.TypeNatureTravauxList();

            Assert.Equal(new[] { "Forage horizontal / oblique", "Pose / réparation" }, sections.Select(s => s.Title));
            Assert.Equal(new[] { "Battage de tube ouvert", "Forage dirigé" }, sections[0].Data);
            Assert.Empty(sections[1].Data);
        }
    }
}

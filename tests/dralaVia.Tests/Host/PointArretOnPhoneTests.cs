using System.Linq;
using Xunit;

namespace dralaVia.Tests.Host
{
    /// <summary>Points d'arrêt on a branchement affaire, done on the phone's screen against the server replacement.</summary>
    [Collection("Host")]
    public class PointArretOnPhoneTests
    {
        [Fact]
        public void PointArret_OnABranchement_WithAnObjectPickedInThePopup_IsHeldByTheServer()
        {
            using var phone = new AppOnPhone();
            phone.ToHome();
            phone.Do("tap BRANCHEMENT");
            phone.Shows("BR-2024-0201");
            phone.Do("tap BR-2024-0201", "tap Points d'arrêt", "tap Saisir un point d'arrêt");
            phone.Shows("Raccordement · Branchement");
            phone.Do("tap Raccordement");
            phone.Shows("== Créer un point d'arrêt ==");
            phone.Shows("Marie Martin (marie.martin@travaux-nord.example)");
            phone.Do($"tap {phone.Number("(Objet)")}");
            phone.Shows("Obstacle imprévu");
            phone.Do("tap Obstacle imprévu");
            phone.Shows("entry: \"Obstacle imprévu\" (Objet)");
            phone.Do($"type {phone.Number("(Problème)")} Un massif de béton.", "tap Signaler ce point d'arrêt");
            phone.Shows("1 point(s) d'arrêt");
            Assert.Contains(phone.Get("/0/EchangePointArret/ByAffaire?idAffaire=201"), p => (string)p["Objet"] == "Obstacle imprévu" && (string)p["Probleme"] == "Un massif de béton.");
            Assert.Empty(phone.Screen.Errors);
        }
    }
}

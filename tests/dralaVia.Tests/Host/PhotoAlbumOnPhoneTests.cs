using System.IO;
using System.Linq;
using Xunit;

namespace dralaVia.Tests.Host
{
    /// <summary>The connection photo album, done on the phone's screen against the server replacement.</summary>
    [Collection("Host")]
    public class PhotoAlbumOnPhoneTests
    {
        [Fact]
        public void Photos_QualifiedAndSent_AreOnTheServer_AndOneIsDeleted()
        {
            using var phone = new AppOnPhone();
            var storage = Directory.CreateDirectory(Android.OS.Environment.ExternalStorageDirectory.Path).FullName;
            File.WriteAllText(Path.Combine(storage, "coffret.jpg"), "coffret");
            File.WriteAllText(Path.Combine(storage, "tranchee.jpg"), "tranchée");
            ToAlbum(phone);
            foreach (var (take, file, type) in new[] { ("Choisir une image", "coffret.jpg", "Photo de situation"), ("Prendre une photo", "tranchee.jpg", "Photo client") })
            {
                Qualify(phone, take, file, type);
                phone.Do("tap VALIDER");
                phone.Shows(type + " / " + file);
            }
            var sent = phone.Get("/0/Branchement/Documents?id=201")["PJs"];
            Assert.Contains(sent, d => (string)d["Name"] == "coffret.jpg" && (int)d["IdPrestation"] == 301);
            Assert.Contains(sent, d => (string)d["Name"] == "tranchee.jpg");
            phone.Do($"tap {phone.Number("coffret.jpg") + 1}");
            phone.Shows("Voulez-vous vraiment supprimer cette photo ?");
            phone.Do("alert yes");
            Assert.True(phone.Screen.Pump(() => !phone.Screen.Render().Contains("coffret.jpg"), System.TimeSpan.FromSeconds(30)));
            Assert.DoesNotContain(phone.Get("/0/Branchement/Documents?id=201")["PJs"], d => (string)d["Name"] == "coffret.jpg");
            Assert.Empty(phone.Screen.Errors);
        }

        [Fact]
        public void Photo_TakenOffline_StaysWhenTheAlbumIsRefreshed_AndIsSentAtTheSync()
        {
            using var phone = new AppOnPhone();
            File.WriteAllText(Path.Combine(Directory.CreateDirectory(Android.OS.Environment.ExternalStorageDirectory.Path).FullName, "coffret.jpg"), "coffret");
            ToAlbum(phone);
            phone.Do("network off");
            Qualify(phone, "Choisir une image", "coffret.jpg", "Photo client");
            phone.Do("tap VALIDER", "alert no");
            phone.Shows("En attente d'envoi");
            phone.Do("network on", "refresh");
            Assert.True(phone.Screen.Pump(() => !phone.Screen.Render().Contains("En attente d'envoi"), System.TimeSpan.FromSeconds(30)));
            phone.Do("back", "back", "tap Configurer", "tap Préférences", "tap Synchroniser maintenant");
            Assert.True(phone.Screen.Pump(() => phone.Get("/0/Branchement/Documents?id=201")["PJs"].Any(d => (string)d["Name"] == "coffret.jpg"), System.TimeSpan.FromSeconds(30)));
            Assert.Empty(phone.Screen.Errors);
        }

        static void ToAlbum(AppOnPhone phone)
        {
            phone.ToHome();
            phone.Do("tap BRANCHEMENT");
            phone.Shows("BR-2024-0201");
            phone.Do("tap BR-2024-0201");
            phone.Shows("Photos de l'affaire");
            phone.Do("tap Photos de l'affaire");
            phone.Shows("Photo coffret");
        }

        static void Qualify(AppOnPhone phone, string take, string file, string type)
        {
            phone.Do("tap " + take);
            phone.Shows("the app asks for a file");
            phone.Do("file " + file);
            phone.Shows("Qualification photo");
            phone.Do($"pick {phone.Number("{OSR-301")} OSR-301 Etude Devis", $"pick {phone.Number(type)} {type}");
            Assert.Contains($"picker: \"\" ({type})", phone.Screen.Render());
        }
    }
}

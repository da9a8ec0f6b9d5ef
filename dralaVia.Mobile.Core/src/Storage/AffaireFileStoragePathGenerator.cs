/*
 * Builds absolute local storage paths for a project's files. Each public path method starts a list
 * with the root folder's full path and the fixed folder name. It then appends the project number
 * split on '/', sometimes a category folder taken from the static helpers, and then ids and names.
 * CombineUnderRoot checks the list and hands it to the root folder to join. The static helpers
 * return only the relative part, without the root or the fixed folder.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;

using dralaVia.Mobile.Core.Interfaces;

namespace dralaVia.Mobile.Core.Storage
{
    /// <summary>
    /// Every path is root, then "belvaRix", then the project number split on '/', then type-specific
    /// segments; for example "12/AB" with stage 3 and file 7 "plan.pdf" gives
    /// root/belvaRix/12/AB/3/7-plan.pdf.
    /// </summary>
    public class AffaireFileStoragePathGenerator
    {
        private const string SubName = "belvaRix";

        private readonly IFolder _rootDirectory;

        public AffaireFileStoragePathGenerator(IFolder rootDirectory)
        {
            this._rootDirectory = rootDirectory;
        }

        /// <summary>
        /// Empty pieces are dropped, so "12//AB/" gives 12 and AB, and an empty number gives no
        /// segments at all; a null number throws NullReferenceException from Split.
        /// </summary>
        public static IList<string> GenerateAffairePathSegments(string numeroAffaire)
        {
            return numeroAffaire.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries);
        }


        /// <summary>
        /// Each category helper copies the project segments into a new list and appends one fixed
        /// folder name, so "12/AB" gives 12, AB, PiecesJointes.
        /// </summary>
        public static IList<string> GeneratePieceJointePathSegments(string numeroAffaire)
        {
            return new List<string>(GenerateAffairePathSegments(numeroAffaire)) { "PiecesJointes" };
        }

        public static IList<string> GenerateControlePieceJointePathSegments(string numeroAffaire)
        {
            return new List<string>(GenerateAffairePathSegments(numeroAffaire)) { "ControlesChantiers" };
        }

        public static IList<string> GenerateCommandesPathSegments(string numeroAffaire)
        {
            return new List<string>(GenerateAffairePathSegments(numeroAffaire)) { "Commandes" };
        }

        /// <summary>
        /// The order folder and then the document's Value as the file name go under the Commandes
        /// folder; the Value is checked like any other segment.
        /// </summary>
        public string GenerateCommandesPath(string numeroAffaire, string numCommande, ApiGedDocument gedDocument)
        {
            var result = new List<string>() { _rootDirectory.FullPath, SubName };
            result.AddRange(GenerateCommandesPathSegments(numeroAffaire));
            result.Add(numCommande);
            result.Add(gedDocument.Value);
            return CombineUnderRoot(result);
        }

        private string CombineUnderRoot(List<string> segments)
        {
            // Starts at 1 because index 0 is the root's full path, which contains separators. Null
            // entries are let through unchecked. Every other entry must be a single name: ".",
            // ".." or any name containing either separator character throws ArgumentException, so
            // names like "../x" or "a/b" can't move the path.
            for (var i = 1; i < segments.Count; i++)
            {
                var segment = segments[i];
                if (segment == null)
                {
                    continue;
                }
                if (segment == "." || segment == ".."
                    || segment.IndexOf(Path.DirectorySeparatorChar) >= 0
                    || segment.IndexOf(Path.AltDirectorySeparatorChar) >= 0)
                {
                    throw new System.ArgumentException($"Invalid path segment: {segment}", nameof(segments));
                }
            }
            return _rootDirectory.Combine(segments.ToArray());
        }

        public string GeneratePieceJointePath(string numeroAffaire, string name)
        {
            var result = new List<string>() { _rootDirectory.FullPath, SubName };
            result.AddRange(GeneratePieceJointePathSegments(numeroAffaire));
            result.Add(name);
            return CombineUnderRoot(result);
        }


        /// <summary>
        /// This is the attachment path with one extra folder for the service, placed between the
        /// category folder and the file name.
        /// </summary>
        public string GenerateBranchementPieceJointePath(string numeroAffaire, string prestation, string name)
        {
            var result = new List<string>() { _rootDirectory.FullPath, SubName };
            result.AddRange(GeneratePieceJointePathSegments(numeroAffaire));
            result.Add(prestation);
            result.Add(name);
            return CombineUnderRoot(result);
        }

        public string GenerateControlePieceJointePath(string numeroAffaire, string name)
        {
            var result = new List<string>() { _rootDirectory.FullPath, SubName };
            result.AddRange(GenerateControlePieceJointePathSegments(numeroAffaire));
            result.Add(name);
            return CombineUnderRoot(result);
        }

        /// <summary>
        /// The stage id uses invariant culture so the folder name is plain digits on any device.
        /// The file id prefix keeps same-named files apart: ids 7 and 8 both named plan.pdf give
        /// 7-plan.pdf and 8-plan.pdf.
        /// </summary>
        public string GenerateAffaireFilePath(string numeroAffaire, IAffaireFile f)
        {
            var result = new List<string>() { _rootDirectory.FullPath, SubName };
            result.AddRange(GenerateAffairePathSegments(numeroAffaire));
            result.Add(f.EtapeId.ToString(CultureInfo.InvariantCulture));
            result.Add($"{f.Id}-{f.Name}");
            return CombineUnderRoot(result);
        }

        /// <summary>
        /// The order number goes through the same '/' split as a project number, followed by the
        /// amendment id folder and the amendment document's Value as the file name.
        /// </summary>
        public string GenerateAvenantFilePath(string numcommande, ApiAffaireCommandHistoDetail f)
        {
            var result = new List<string>() { _rootDirectory.FullPath, SubName };
            result.AddRange(GenerateAffairePathSegments(numcommande));
            result.Add(f.Id.ToString(CultureInfo.InvariantCulture));
            result.Add(f.DocAvenant.Value);
            return CombineUnderRoot(result);
        }

        /// <summary>
        /// The document id folder and then the file's own name sit directly under the project
        /// segments, with no category folder.
        /// </summary>
        public string GenerateCoordinationSecuriteFilePath(string numeroAffaire, ICoordinationSecuriteFile f)
        {
            var result = new List<string>() { _rootDirectory.FullPath, SubName };
            result.AddRange(GenerateAffairePathSegments(numeroAffaire));
            result.Add(f.IdDocument.ToString(CultureInfo.InvariantCulture));
            result.Add(f.Name);
            return CombineUnderRoot(result);
        }
    }
}

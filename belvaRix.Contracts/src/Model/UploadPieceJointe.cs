/*
 * Holds an attachment's ids, name, location and remote flag, built empty, copied from another
 * IUploadPieceJointe or created with a fresh temporary id. Instances are equal when they share
 * Filename and Path, whatever their Id, TempId, LocalUri or IsRemote.
 */
using System;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace belvaRix.Contracts.Model
{
    public sealed class UploadPieceJointe : IUploadPieceJointe
    {
        public UploadPieceJointe()
        {
        }

        /// <summary>
        /// Copies Id and TempId too, so the copy keeps the source's identity instead of getting a
        /// new TempId.
        /// </summary>
        public UploadPieceJointe(IUploadPieceJointe other)
        {
            Id = other.Id;
            TempId = other.TempId;
            Filename = other.Filename;
            Path = other.Path;
            LocalUri = other.LocalUri;
            IsRemote = other.IsRemote;
        }

        public UploadPieceJointe(string filename, string path, string localUri, bool isRemote = false)
        {
            // Guid.ToString() gives 36 characters with four hyphens, so this leaves 32 hex
            // characters.
            TempId = Guid.NewGuid().ToString().Replace("-","");
            Filename = filename;
            Path = path;
            LocalUri = localUri;
            IsRemote = isRemote;
        }

        public int Id { get; set; }
        public string TempId { get; set; }
        public string Filename { get; set; }
        public string Path { get; set; }
        public string LocalUri { get; set; }
        public bool IsRemote { get; set; }
        
        #region Equality members

        private bool Equals(IUploadPieceJointe other)
        {
            return string.Equals(Filename, other.Filename) && string.Equals(Path, other.Path);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The class is sealed, so this only accepts another UploadPieceJointe.
            if (obj.GetType() != GetType()) return false;
            return Equals((IUploadPieceJointe) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null field counts as 0, which matches string.Equals treating two nulls as
                // equal.
                return ((Filename != null ? Filename.GetHashCode() : 0) * 397) ^ (Path != null ? Path.GetHashCode() : 0);
            }
        }
        #endregion
    }
}

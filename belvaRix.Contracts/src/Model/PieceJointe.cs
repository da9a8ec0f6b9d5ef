using System;
using System.Runtime.Serialization;
using belvaRix.Contracts.Interfaces;

namespace belvaRix.Contracts.Model
{
    /// <summary>
    /// Attachment known by the server. SyncStatus and LastSync stay on the device.
    /// </summary>
    [DataContract]
    public class PieceJointe : IPieceJointe
    {
        public PieceJointe() { }

        public PieceJointe(IPieceJointe other)
        {
            if (other == null)
                return;
            Id = other.Id;
            Size = other.Size;
            Name = other.Name;
            Author = other.Author;
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
        }

        /// <summary>
        /// Copy of an attachment, null for null.
        /// </summary>
        public static PieceJointe FromContract(IPieceJointe other) => other == null ? null : new PieceJointe(other);

        [DataMember(Order = 1)]
        public int Id { get; set; }

        [DataMember(Order = 2)]
        public long Size { get; set; }

        [DataMember(Order = 3)]
        public string Name { get; set; }

        [DataMember(Order = 4)]
        public string Author { get; set; }

        public SyncStatus SyncStatus { get; set; }

        public DateTime LastSync { get; set; }
    }
}

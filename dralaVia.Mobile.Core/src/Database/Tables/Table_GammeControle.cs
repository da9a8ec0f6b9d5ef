/*
 * Maps an IGammeControle to a synchronizable table row. The copy constructor copies the scalar
 * fields and turns both integer lists into semicolon-separated text columns. The explicit
 * IGammeControle properties parse those columns back into lists, so a list written by the copy
 * constructor reads back as the same integers. The interface view always reports no questions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table("GammeControle")]
    public class Table_GammeControle : IGammeControle, ISynchronizable
    {
        public Table_GammeControle() { }
        public Table_GammeControle(IGammeControle other)
        {
            SyncStatus = other.SyncStatus;
            LastSync = other.LastSync;
            Id = other.Id;
            Nom = other.Nom;
            MaskTypeDossier = other.MaskTypeDossier;
            IsActive = other.IsActive;
            // A null list is stored as an empty string rather than null; for example, levels 1 and
            // 3 are stored as 1;3.
            AvailableLevels = string.Join(";", other.AvailableLevels ?? Enumerable.Empty<int>());
            TypeActivite = string.Join(";", other.TypeActivite ?? Enumerable.Empty<int>());
        }
        public SyncStatus SyncStatus { get; set; }
        public DateTime LastSync { get; set; }
        /// <summary>
        /// The database does not generate Id, so the value copied from the source record is kept as
        /// the key.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public string Nom { get; set; }
        public int MaskTypeDossier { get; set; }
        public bool IsActive { get; set; }
        public string AvailableLevels { get; set; }
        public string TypeActivite { get; set; }

        IReadOnlyList<IGammeControleQuestion> IGammeControle.Questions => Array.Empty<IGammeControleQuestion>();
        IReadOnlyList<int> IGammeControle.AvailableLevels
        {
            get
            {
                var results = new List<int>();
                // Empty tokens are dropped and any token that fails int.TryParse is skipped, so
                // 1;;x;3 reads back as 1 and 3. A null column gives an empty list.
                var levels = AvailableLevels?.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
                if (levels == null)
                    return results;
                foreach (var level in levels)
                {
                    if (int.TryParse(level, out var val))
                        results.Add(val);
                }
                return results;
            }
        }
        IReadOnlyList<int> IGammeControle.TypeActivite
        {
            get
            {
                var results = new List<int>();
                // This parses the same way as AvailableLevels, so a null or empty column yields an
                // empty list.
                var levels = TypeActivite?.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
                if (levels != null)
                    foreach (var level in levels)
                    {
                        if (int.TryParse(level, out var val))
                            results.Add(val);
                    }
                return results;
            }
        }
    }
}

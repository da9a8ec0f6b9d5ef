/*
 * Maps an IGammeControleQuestion to a table row, storing its category list as one newline-joined
 * string that the explicit interface property splits back into a list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table("GammeControleQuestion")]
    public class Table_GammeControleQuestion : IGammeControleQuestion
    {
        public Table_GammeControleQuestion() { }
        public Table_GammeControleQuestion(IGammeControleQuestion other)
        {
            Id = other.Id;
            Libelle = other.Libelle;
            // A null category list is stored as an empty string; categories A, an empty one and B
            // are stored as A, two newlines, then B.
            Categorie = string.Join("\n", other.Categorie ?? Array.Empty<string>());
            Ordre = other.Ordre;
            Weight = other.Weight;
            Active = other.Active;
            Qualification = other.Qualification;
            Bloquante = other.Bloquante;
            Aide = other.Aide;
            AideDetaillee = other.AideDetaillee;
        }
        public int Id { get; set; }
        /// <summary>
        /// The copy constructor does not set this column, so it stays 0 unless it is assigned
        /// afterwards.
        /// </summary>
        public int FkIdGamme { get; set; }
        public string Libelle { get; set; }
        public string Categorie { get; set; }

        /// <summary>
        /// Empty entries are removed, so the example above reads back as only A and B. Null or
        /// empty text gives an empty array.
        /// </summary>
        IReadOnlyList<string> IGammeControleQuestion.Categorie => string.IsNullOrEmpty(Categorie) ? Array.Empty<string>() : Categorie.Split(new[] {'\n'}, StringSplitOptions.RemoveEmptyEntries);

        public int Ordre { get; set; }
        public int Weight { get; set; }
        public bool Active { get; set; }
        public int Qualification { get; set; }
        public bool Bloquante { get; set; }
        public string Aide { get; set; }
        public string AideDetaillee { get; set; }
    }
}

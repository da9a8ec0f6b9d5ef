/*
 * Stores one answer to a site-control question as a local row and exposes it as
 * IControleChantierReponse. Attachments are not kept, so the interface always sees an empty list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table("ControleChantierReponse_R0")]
	public class Table_ControleChantierReponse : IControleChantierReponse
	{
		public Table_ControleChantierReponse() { }

		/// <summary>
		/// FkIdControle is not copied from the source and stays 0 until the caller sets the owning
		/// control's id.
		/// </summary>
		public Table_ControleChantierReponse(IControleChantierReponse other)
		{
			Id = other.Id;
			FkIdQuestion = other.FkIdQuestion;
			Value = other.Value;
			Justification = other.Justification;
			Author = other.Author;
			AuthorId = other.AuthorId;
		}

		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }
		public int FkIdControle { get; set; }
		public int FkIdQuestion { get; set; }
		public int Value { get; set; }
		public string Justification { get; set; }

		/// <summary>
		/// The interface view allocates a new empty array on each read.
		/// </summary>
		IReadOnlyList<IPieceJointe> IControleChantierReponse.PiecesJointes => new IPieceJointe[0];

		public string Author { get; set; }
		public string AuthorId { get; set; }
	}
}

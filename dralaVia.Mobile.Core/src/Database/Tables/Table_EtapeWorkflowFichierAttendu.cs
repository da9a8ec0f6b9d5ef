/*
 * Stores one expected file of a workflow step: its label and order, keyed by the source's id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table("EtapeWorkflowFichierAttendu")]
	public class Table_EtapeWorkflowFichierAttendu : IEtapeWorkflowFichierAttendu
	{
		public Table_EtapeWorkflowFichierAttendu() { }

		/// <summary>
		/// FkIdWorkflow is not copied from the source and stays 0 until the caller sets it.
		/// </summary>
		public Table_EtapeWorkflowFichierAttendu(IEtapeWorkflowFichierAttendu other)
		{
			Id = other.Id;
			Libelle = other.Libelle;
			Ordre = other.Ordre;
		}

		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }
		public int FkIdWorkflow { get; set; }

		public string Libelle { get; set; }
		public int Ordre { get; set; }
	}
}

/*
 * Stores a workflow step definition as a local row, built from any IEtapeWorkflow and exposed
 * through that interface again. It holds scalar settings such as priority, link types and the
 * three dossier flags. The expected-file list is not stored here, so Fichiers is always empty.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table("EtapeWorkflow")]
	public class Table_EtapeWorkflow : IEtapeWorkflow
	{
		public Table_EtapeWorkflow() { }

		/// <summary>
		/// Copies every scalar value of the source, including GroupeLibelle. The source's Fichiers
		/// are not copied.
		/// </summary>
		public Table_EtapeWorkflow(IEtapeWorkflow other)
		{
			Id = other.Id;
			GroupeLibelle = other.GroupeLibelle;
			FkIdWorkflowGroupe = other.FkIdWorkflowGroupe;
			Libelle = other.Libelle;
			TypeLiaison = other.TypeLiaison;
			HasTranches = other.HasTranches;
			FkIdTypeWorkflowProcessus = other.FkIdTypeWorkflowProcessus;
			Priorite = other.Priorite;
			TypeLiaisonContacts = other.TypeLiaisonContacts;
			DossierERDF = other.DossierERDF;
			DossierER = other.DossierER;
			DossierBranchement = other.DossierBranchement;
		}

		/// <summary>
		/// The key comes from the source step and is not database-generated (None).
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }
		public int FkIdWorkflowGroupe { get; set; }
		public string Libelle { get; set; }
		public int TypeLiaison { get; set; }
		public bool HasTranches { get; set; }
		public int FkIdTypeWorkflowProcessus { get; set; }
		public int Priorite { get; set; }
		public int TypeLiaisonContacts { get; set; }
		public bool DossierERDF { get; set; }
		public bool DossierER { get; set; }
		public bool DossierBranchement { get; set; }

		#region Data Annotation

		public string GroupeLibelle { get; set; }

		/// <summary>
		/// Allocates a new empty array on each read, so callers never get null but never see any
		/// expected files through this row.
		/// </summary>
		public IReadOnlyList<IEtapeWorkflowFichierAttendu> Fichiers => new IEtapeWorkflowFichierAttendu[0];

		#endregion
	}
}

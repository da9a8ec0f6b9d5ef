/*
 * Stores one coordination-safety document of an affaire as a local row keyed by its document id,
 * together with its name, file type and sync state. Copying from an ICoordinationSecuriteFile
 * leaves the two local-location properties unset, and they have no setter.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;
using belvaRix.Contracts.Model;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table(TableName)]
	public class Table_CoordinationSecuriteFile : ICoordinationSecuriteFileLocal
	{
		public const string TableName = "CoordinationSecuriteFile";

		public Table_CoordinationSecuriteFile()
		{
		}

		public Table_CoordinationSecuriteFile(ICoordinationSecuriteFile other)
		{
			IdAffaire = other.IdAffaire;
			IdDocument = other.IdDocument;
			Name = other.Name;
			TypeFileEnum = other.TypeFileEnum;
			SyncStatus = other.SyncStatus;
			LastSync = other.LastSync;
		}

		public int IdAffaire { get; set; }
		
		/// <summary>
		/// The key is the document id, not the affaire id, so an affaire can own many rows. The id
		/// is not database-generated (None).
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int IdDocument { get; set; }
		public string Name { get; set; }
		public int TypeFileEnum { get; set; }

		public SyncStatus SyncStatus { get; set; }
		public DateTime LastSync { get; set; }

		/// <summary>
		/// These properties are get-only and never assigned, so they always read null on this type.
		/// </summary>
		public string LocalUri { get; }

		public string LocalPath { get; }
	}
}

/*
 * Stores a document attached to an affaire step as a local row. A row is built from an API
 * document plus the affaire id, etape id, CommandeNum and section number passed in, and it turns
 * back into an ApiGedDocument that carries only Id, Name and FkId. Size, ChampsId, LocalUri and
 * LocalPath are not set by either constructor, so they keep their default values until other code
 * assigns them.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Api;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
	[Table(TableName)]
	public class Table_CommandeFile : IAffaireFileLocal
	{
		/// <summary>
		/// The constant is used by the Table attribute above, so the mapped table name is defined
		/// in one place.
		/// </summary>
		public const string TableName = "CommandeFiles";
		
		public Table_CommandeFile()
		{
		}

		public Table_CommandeFile(IApiGedDocument doc, int affaireId, int etapeId, string commandeNum, int section)
		{
			Id = doc.Id;
			FkId = doc.FkId;
			Name = doc.Value;
			EtapeId = etapeId;
			CommandeNum = commandeNum;
			AffaireId = affaireId;
			CommandeDocumentSectionEnum = section;
		}

		/// <summary>
		/// Only Name is refreshed. The ids, CommandeNum, section, Size and local paths already on
		/// the row are left unchanged.
		/// </summary>
		public void UpdateFrom(ApiGedDocument doc)
		{
			Name = doc.Value;
		}

		/// <summary>
		/// The key is taken from the API document rather than generated by the database (None), so
		/// two rows built from the same doc.Id share a key.
		/// </summary>
		[Key]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Id { get; set; }
		public int FkId { get; set; }
		public string Name { get; set; }
		public long Size { get; set; }
		public int AffaireId { get; set; }
		public int EtapeId { get; set; }
		public int ChampsId { get; set; }
		public string LocalUri { get; set; }
		public string LocalPath { get; set; }
		public string CommandeNum { get; set; }
		public int CommandeDocumentSectionEnum { get; set; }

		/// <summary>
		/// Fields that are only local, such as Size, paths and affaire or etape ids, are dropped in
		/// this conversion.
		/// </summary>
		public ApiGedDocument ToApiGedDocument() => new ApiGedDocument
		{
			Id = Id, Value = Name, FkId = FkId,
		};
	}
}

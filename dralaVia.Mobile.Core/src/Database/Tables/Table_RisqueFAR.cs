/*
 * Maps an IRisqueFAR to a table row and keeps its prevention measures in a private field. The copy
 * constructor delegates copying of fields to CopyCtorExtensions.CopyTo and stores the measure list
 * only when it has items. The explicit IRisque.MesurePrevention then exposes that list as a new
 * IMesurePrevention list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table(TableName)]
    public class Table_RisqueFAR : IRisqueFAR
    {
        const string TableName = "RisqueFAR_new";
        /// <summary>
        /// Only the copy constructor assigns this field; the parameterless constructor leaves it
        /// null.
        /// </summary>
        readonly IList<IMesurePreventionFAR> _mesurePrevention;

        public Table_RisqueFAR() { }
        public Table_RisqueFAR(IRisqueFAR other)
        {
            if (other == null)
                return;
            belvaRix.Contracts.Extensions.CopyCtorExtensions.CopyTo(other, this);
            // An empty list is not kept, so a source with zero measures ends with a null field,
            // the same as a source with a null list.
            if(other.GetMesurePrevention() != null && other.GetMesurePrevention().Any())
                _mesurePrevention = other.GetMesurePrevention();
        }
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int Id { get; set; }
        public int FkIdFicheAnalyseRisques { get; set; }
        public string Libelle { get; set; }
        public string Commentaire { get; set; }
        public string AideCourte { get; set; }
        public int IdTypeSousCategorieRisque { get; set; }
        public int? FkIdRisques { get; set; }
        [NotMapped]
        public IReadOnlyList<IPieceJointe> PiecesJointes => System.Array.Empty<IPieceJointe>();
        /// <summary>
        /// Each read builds a new list through ToList, so adding to the returned list does not
        /// change the stored measures.
        /// </summary>
        [NotMapped]
        IList<IMesurePrevention> IRisque.MesurePrevention => ToInterface();
        /// <summary>
        /// Yields an empty list when no measures were given, because GetMesurePrevention then
        /// returns null.
        /// </summary>
        IList<IMesurePrevention> ToInterface()
        {
            return GetMesurePrevention()?.ToList<IMesurePrevention>() ?? new List<IMesurePrevention>();
        }

        public IList<IMesurePreventionFAR> GetMesurePrevention()
        {
            return _mesurePrevention;
        }
    }
}

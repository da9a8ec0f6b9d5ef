/*
 * Names a PointArretConfiguration table row whose columns, and whose copying from an
 * IPrestationMailResolverResult, all come from Table_EchangeConfigurationBase; this class adds no
 * members.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using belvaRix.Contracts.Interfaces;

namespace dralaVia.Mobile.Core.Database.Tables
{
    [Table("PointArretConfiguration")]
    public class Table_PointArretConfiguration : Table_EchangeConfigurationBase
    {
        public Table_PointArretConfiguration() { }
        public Table_PointArretConfiguration(IPrestationMailResolverResult other) : base(other)
        {
        }
    }
}

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace dralaVia.EfCore.Migrations
{
    [DbContext(typeof(ApplicationDbContext))]
    [Migration("20200312160523_RefontePointArretMigration")]
    public partial class RefontePointArretMigration : Migration
    {
    }
}

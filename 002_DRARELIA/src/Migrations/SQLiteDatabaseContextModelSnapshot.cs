/*
 * Records the model state that EF Core compares against when adding migrations for
 * SQLiteDatabaseContext; here it holds only a product-version annotation and no entities.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using DRARELIA.Model;

namespace DRARELIA.Migrations
{
    [DbContext(typeof(SQLiteDatabaseContext))]
    internal class SQLiteDatabaseContextModelSnapshot : ModelSnapshot
    {
        protected override void BuildModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder.HasAnnotation("ProductVersion", "5.0.5");
#pragma warning restore 612, 618
        }
    }
}

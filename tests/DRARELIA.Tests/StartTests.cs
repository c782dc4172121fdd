/*
 * Checks that a freshly migrated and seeded database holds the rows other code looks up by name:
 * the single AUCUN doctor, the NID group with its NID 1 sub-group, thirteen vaccines, and no
 * flagged parents.
 */
using System.Linq;
using DRARELIA.Model;
using Xunit;

namespace DRARELIA.Tests
{
    public class StartTests
    {
        [Fact]
        public void MigrationsAndSeedingLeaveTheRowsThePagesLookUp()
        {
            using SQLiteDatabaseContext context = TestDatabase.Create();

            Assert.Single(context.Medecins.Where(x => x.Nom == "AUCUN"));
            Groupe nid = context.Groupes.Single(x => x.Nom == "NID");
            Assert.Equal(nid.GroupeId, context.SousGroupes.Single(x => x.Nom == "NID 1").GroupeFk);
            Assert.Equal(13, context.Vaccins.Count());
            Assert.Empty(context.Parents.Where(x => x.debiteurMere || x.nationalNumberPere != null));
        }
    }
}

/*
 * Describes the full database schema, entity by entity, as Entity Framework Core's migrations
 * tooling expects the current model to look for SQLiteDatabaseContext; when a new migration is
 * added, the tooling compares the context's live model against this one to work out which tables
 * and columns changed. The first block of calls declares each entity's columns, key, indexes and
 * table name. A second block wires up the three relationships and their navigations, which is why
 * some entities appear twice. Nothing here runs against the database by itself: the migration
 * classes do the actual schema changes, and this model only records their combined end state.
 */
#pragma warning disable 1591

using Microsoft.EntityFrameworkCore;

namespace DRARELIA.Migrations
{
    /// <summary>
    /// The attribute is what links this snapshot to SQLiteDatabaseContext, so the tooling picks it
    /// up for that context and not for any other context in the assembly.
    /// </summary>
    [global::Microsoft.EntityFrameworkCore.Infrastructure.DbContextAttribute(typeof(global::DRARELIA.Model.SQLiteDatabaseContext))]
    class SQLiteDatabaseContextModelSnapshot : global::Microsoft.EntityFrameworkCore.Infrastructure.ModelSnapshot
    {
        /// <summary>
        /// Entities are named by string, not by CLR type, so this method still compiles after a
        /// model class is renamed or removed. Changing the schema belongs in the model classes plus
        /// a new migration, because the tooling rewrites this method each time and hand edits would
        /// skew the next diff.
        /// </summary>
        protected override void BuildModel(global::Microsoft.EntityFrameworkCore.ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // The annotation records which EF Core tooling produced this model and does not alter
            // any table or column.
            modelBuilder
                .HasAnnotation("ProductVersion", "5.0.5");

            // Every key in this file is an int with ValueGeneratedOnAdd on an INTEGER column, so
            // SQLite assigns the id on insert. An entity saved with its key left at 0 gets a fresh
            // id, not id 0.
            modelBuilder.Entity("DRARELIA.Model.Conge", b =>
                {
                    b.Property<int>("CongeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Non-nullable DateTime maps to a TEXT column, since SQLite has no date type.
                    // Both dates must always hold a value, and comparisons on them happen on the
                    // stored text.
                    b.Property<System.DateTime>("DateDebut")
                        .HasColumnType("TEXT");

                    b.Property<System.DateTime>("DateFin")
                        .HasColumnType("TEXT");

                    b.HasKey("CongeId");

                    // Conge keeps a singular table name while the other entities use plural ones.
                    // Changing the name here or on the context would show up as a table rename in
                    // the next migration.
                    b.ToTable("Conge");
                });

            modelBuilder.Entity("DRARELIA.Model.Enfant", b =>
                {
                    b.Property<int>("EnfantId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Reference-type strings are nullable columns, so any of these text fields may
                    // be absent in stored rows.
                    b.Property<string>("Adresse")
                        .HasColumnType("TEXT");

                    // bool is stored as INTEGER, as SQLite has no boolean type. The same mapping
                    // applies to every bool in this model.
                    b.Property<bool>("BigFamily")
                        .HasColumnType("INTEGER");

                    b.Property<string>("CodePostal")
                        .HasColumnType("TEXT");

                    b.Property<System.DateTime>("DateDeNaissance")
                        .HasColumnType("TEXT");

                    b.Property<System.DateTime>("DateDebutReduit")
                        .HasColumnType("TEXT");

                    b.Property<System.DateTime>("DateEntree")
                        .HasColumnType("TEXT");

                    b.Property<System.DateTime>("DateFinReduit")
                        .HasColumnType("TEXT");

                    b.Property<System.DateTime>("DatePFPModified")
                        .HasColumnType("TEXT");

                    b.Property<System.DateTime>("DateSortie")
                        .HasColumnType("TEXT");

                    // GroupeFk, HoraireFk, MedecinFk, ParentsFk and SousGroupeFk are plain int
                    // columns with no relationship set up in this model. The database therefore
                    // has no foreign-key constraint and no index on them, and nothing stops them
                    // from pointing at missing rows.
                    b.Property<int>("GroupeFk")
                        .HasColumnType("INTEGER");

                    b.Property<int>("HoraireFk")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Localite")
                        .HasColumnType("TEXT");

                    b.Property<int>("MedecinFk")
                        .HasColumnType("INTEGER");

                    // MedecinId, not MedecinFk, is the column that the Medecin relationship below
                    // uses. Because it is int?, an Enfant row may have no Medecin at all.
                    b.Property<int?>("MedecinId")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Nom")
                        .HasColumnType("TEXT");

                    b.Property<string>("Note")
                        .HasColumnType("TEXT");

                    b.Property<string>("NumNational")
                        .HasColumnType("TEXT");

                    b.Property<int>("NumOrdre")
                        .HasColumnType("INTEGER");

                    b.Property<int>("ParentsFk")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Prenom")
                        .HasColumnType("TEXT");

                    // double maps to SQLite REAL, a binary floating-point type. Prices such as 0.1
                    // are therefore stored approximately, not as exact decimals.
                    b.Property<double>("Prix1")
                        .HasColumnType("REAL");

                    b.Property<double>("Prix2")
                        .HasColumnType("REAL");

                    b.Property<bool>("SecondEnfant")
                        .HasColumnType("INTEGER");

                    b.Property<int>("SousGroupeFk")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Vaccination")
                        .HasColumnType("INTEGER");

                    // The key is the single column EnfantId. No composite or alternate keys are
                    // set up on any entity here.
                    b.HasKey("EnfantId");

                    // This index exists because MedecinId takes part in a relationship; the
                    // tooling adds an index on each relationship column. The other *Fk columns
                    // have none.
                    b.HasIndex("MedecinId");

                    b.ToTable("Enfants");
                });

            modelBuilder.Entity("DRARELIA.Model.Groupe", b =>
                {
                    b.Property<int>("GroupeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Nom")
                        .HasColumnType("TEXT");

                    b.HasKey("GroupeId");

                    b.ToTable("Groupes");
                });

            modelBuilder.Entity("DRARELIA.Model.GroupeItem", b =>
                {
                    b.Property<int>("GroupeItemId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime>("DateDebut")
                        .HasColumnType("TEXT");

                    b.Property<System.DateTime>("DateFin")
                        .HasColumnType("TEXT");

                    b.Property<string>("Nom")
                        .HasColumnType("TEXT");

                    b.Property<string>("Referente")
                        .HasColumnType("TEXT");

                    // SousGroupeFk on GroupeItem is, like the other *Fk columns, an unconstrained
                    // int with no index.
                    b.Property<int>("SousGroupeFk")
                        .HasColumnType("INTEGER");

                    b.HasKey("GroupeItemId");

                    b.ToTable("GroupeItems");
                });

            modelBuilder.Entity("DRARELIA.Model.Horaire", b =>
                {
                    b.Property<int>("HoraireId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsVariable")
                        .HasColumnType("INTEGER");

                    // The five presence columns are independent ints with no relationship to
                    // Presence, so they carry no constraint, no index and no navigation.
                    b.Property<int>("Presence1Fk")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Presence2Fk")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Presence3Fk")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Presence4Fk")
                        .HasColumnType("INTEGER");

                    b.Property<int>("Presence5Fk")
                        .HasColumnType("INTEGER");

                    b.HasKey("HoraireId");

                    b.ToTable("Horaires");
                });

            modelBuilder.Entity("DRARELIA.Model.Medecin", b =>
                {
                    b.Property<int>("MedecinId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Email")
                        .HasColumnType("TEXT");

                    b.Property<string>("Nom")
                        .HasColumnType("TEXT");

                    b.Property<string>("Tel")
                        .HasColumnType("TEXT");

                    b.HasKey("MedecinId");

                    b.ToTable("Medecins");
                });

            modelBuilder.Entity("DRARELIA.Model.Parents", b =>
                {
                    b.Property<int>("ParentsId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("EmailMere")
                        .HasColumnType("TEXT");

                    b.Property<string>("EmailPere")
                        .HasColumnType("TEXT");

                    b.Property<string>("NomMere")
                        .HasColumnType("TEXT");

                    b.Property<string>("NomPere")
                        .HasColumnType("TEXT");

                    b.Property<string>("PrenomMere")
                        .HasColumnType("TEXT");

                    b.Property<string>("PrenomPere")
                        .HasColumnType("TEXT");

                    b.Property<string>("TelMere")
                        .HasColumnType("TEXT");

                    b.Property<string>("TelPere")
                        .HasColumnType("TEXT");

                    // Column names copy property names exactly, so lower-case names such as
                    // debiteurMere and nationalNumberPere are the real column names in the Parents
                    // table.
                    b.Property<bool>("debiteurMere")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("debiteurPere")
                        .HasColumnType("INTEGER");

                    b.Property<string>("nationalNumberMere")
                        .HasColumnType("TEXT");

                    b.Property<string>("nationalNumberPere")
                        .HasColumnType("TEXT");

                    b.HasKey("ParentsId");

                    b.ToTable("Parents");
                });

            modelBuilder.Entity("DRARELIA.Model.Presence", b =>
                {
                    b.Property<int>("PresenceId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // EnfantFk is not linked to Enfant in this model. Deleting an Enfant leaves
                    // its Presence rows in place.
                    b.Property<int>("EnfantFk")
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime>("Jour")
                        .HasColumnType("TEXT");

                    b.Property<double>("Prix")
                        .HasColumnType("REAL");

                    // TypePresenceId is the required relationship column configured further down.
                    // Its non-nullable int type matches IsRequired there.
                    b.Property<int>("TypePresenceId")
                        .HasColumnType("INTEGER");

                    b.HasKey("PresenceId");

                    b.HasIndex("TypePresenceId");

                    b.ToTable("Presences");
                });

            modelBuilder.Entity("DRARELIA.Model.SousGroupe", b =>
                {
                    b.Property<int>("SousGroupeId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // GroupeFk on SousGroupe has no relationship to Groupe here either, so nothing
                    // ties a sub-group to an existing group.
                    b.Property<int>("GroupeFk")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Nom")
                        .HasColumnType("TEXT");

                    b.HasKey("SousGroupeId");

                    b.ToTable("SousGroupes");
                });

            modelBuilder.Entity("DRARELIA.Model.TypePresence", b =>
                {
                    b.Property<int>("TypePresenceId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("Abbreviation")
                        .HasColumnType("TEXT");

                    b.Property<string>("Color")
                        .HasColumnType("TEXT");

                    b.Property<bool>("Facturation")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Nom")
                        .HasColumnType("TEXT");

                    // TypeFacturation is stored as a bare INTEGER. No enum conversion or check is
                    // declared, so the model accepts any int value.
                    b.Property<int>("TypeFacturation")
                        .HasColumnType("INTEGER");

                    b.HasKey("TypePresenceId");

                    b.ToTable("TypePresences");
                });

            modelBuilder.Entity("DRARELIA.Model.Vaccin", b =>
                {
                    b.Property<int>("VaccinId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<bool>("Actif")
                        .HasColumnType("INTEGER");

                    // NbreMois is a non-nullable INTEGER with no range constraint declared.
                    b.Property<int>("NbreMois")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Nom")
                        .HasColumnType("TEXT");

                    b.Property<string>("Remarque")
                        .HasColumnType("TEXT");

                    b.HasKey("VaccinId");

                    b.ToTable("Vaccins");
                });

            modelBuilder.Entity("DRARELIA.Model.Vaccination", b =>
                {
                    b.Property<int>("VaccinationId")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime>("DateEffectivee")
                        .HasColumnType("TEXT");

                    b.Property<System.DateTime>("DateEstimee")
                        .HasColumnType("TEXT");

                    // Vaccination.EnfantFk is again an unconstrained int. Only VaccinId below is a
                    // real relationship.
                    b.Property<int>("EnfantFk")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("IsSelfManaged")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Note")
                        .HasColumnType("TEXT");

                    b.Property<int>("VaccinId")
                        .HasColumnType("INTEGER");

                    b.HasKey("VaccinationId");

                    // The index on VaccinId is the one that comes with the Vaccin relationship. It
                    // does not make the pair of child and vaccine unique.
                    b.HasIndex("VaccinId");

                    b.ToTable("Vaccinations");
                });

            // The relationship blocks come after all entity types are declared because HasOne
            // needs both ends to exist in the model already. The first relationship has a null
            // navigation on Enfant, so it can only be reached from Medecin.Enfants.
            modelBuilder.Entity("DRARELIA.Model.Enfant", b =>
                {
                    // No OnDelete is given and MedecinId is nullable, so EF Core's default for
                    // optional relationships applies. Deleting a Medecin that has loaded Enfants
                    // clears their MedecinId rather than deleting them.
                    b.HasOne("DRARELIA.Model.Medecin", null)
                        .WithMany("Enfants")
                        .HasForeignKey("MedecinId");
                });

            modelBuilder.Entity("DRARELIA.Model.Presence", b =>
                {
                    // With cascade delete and a required key, deleting a TypePresence also deletes
                    // every Presence that refers to it. On a Presence, the column must hold an
                    // existing TypePresenceId for the insert to succeed.
                    b.HasOne("DRARELIA.Model.TypePresence", "TypePresence")
                        .WithMany("Presences")
                        .HasForeignKey("TypePresenceId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    // This declares the Presence.TypePresence reference as the navigation for the
                    // relationship above, so loading it follows TypePresenceId.
                    b.Navigation("TypePresence");
                });

            modelBuilder.Entity("DRARELIA.Model.Vaccination", b =>
                {
                    // WithMany() with no argument means Vaccin has no collection of its
                    // Vaccinations. Deleting a Vaccin still cascades to remove all of its
                    // Vaccination rows.
                    b.HasOne("DRARELIA.Model.Vaccin", "Vaccin")
                        .WithMany()
                        .HasForeignKey("VaccinId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Vaccin");
                });

            // This repeats Medecin only to register its Enfants collection as the inverse side of
            // the MedecinId relationship. No column or table changes here.
            modelBuilder.Entity("DRARELIA.Model.Medecin", b =>
                {
                    b.Navigation("Enfants");
                });

            // This registers TypePresence.Presences as the inverse of Presence.TypePresence, so
            // both navigations belong to the single relationship configured above.
            modelBuilder.Entity("DRARELIA.Model.TypePresence", b =>
                {
                    b.Navigation("Presences");
                });
#pragma warning restore 612, 618
        }
    }
}

/*
 * Entity Framework 6 context exposing four table sets, built from a connection string or name
 * handed to the base class. OnModelCreating wires protocol-to-event and server-to-line one-to-many
 * links, each with a required foreign key.
 */
using System.Data.Entity;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data
{
    public class DTContext : DbContext
    {
        public DTContext(string dtConnectionString)
            : base(dtConnectionString)
        {
        }

        public virtual DbSet<DT.DT_EVENTS> DT_EVENTS { get; set; }
        public virtual DbSet<DT.DT_LINES> DT_LINES { get; set; }
        public virtual DbSet<DT.DT_PROTOCOL> DT_PROTOCOL { get; set; }
        public virtual DbSet<DT.DT_SERVERS> DT_SERVERS { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Cascade is off, so a protocol cannot be deleted while events still reference it
            // through PROTOCOL_GUID.
            modelBuilder.Entity<DT.DT_PROTOCOL>()
                .HasMany(e => e.DT_EVENTS)
                .WithRequired(e => e.DT_PROTOCOL)
                .HasForeignKey(e => e.PROTOCOL_GUID)
                .WillCascadeOnDelete(false);

            // No cascade setting here, so the Entity Framework default for required links applies
            // and a server's lines are deleted with it.
            modelBuilder.Entity<DT.DT_SERVERS>()
                .HasMany(e => e.DT_LINES)
                .WithRequired(e => e.DT_SERVERS)
                .HasForeignKey(e => e.dt_id);
        }
    }
}

/*
 * Entity Framework context for the Intellect database, exposing only the traffic processor table.
 */
using System.Data.Entity;
using DRAREREX.Intellect.TrafficDetectorDataSource.Data.Intellect;

namespace DRAREREX.Intellect.TrafficDetectorDataSource.Data
{
    public class IntellectContext : DbContext
    {
        /// <summary>
        /// DbContext accepts either a full connection string or a configured connection name here.
        /// </summary>
        public IntellectContext(string intellectConnectionString)
            : base(intellectConnectionString)
        {
        }

        public DbSet<OBJ_TRAFFIC_PROCESSOR> Detectors { get; set; }
    }
}

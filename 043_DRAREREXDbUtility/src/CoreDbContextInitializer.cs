/*
 * Recreates the CoreDbContext database on every initialization, dropping any existing one, and
 * seeds it with a single ScheduleItem whose start time is the current local time.
 */
using System.Data.Entity;
using DRAREREX.DbUtility.Entities;

namespace DRAREREX.DbUtility
{
    public class CoreDbContextInitializer : DropCreateDatabaseAlways<CoreDbContext>
    {
        protected override void Seed(CoreDbContext context)
        {
            context.ScheduleItems.Add(new ScheduleItem
                                          {
                                              ScheduleItemId = 100500,
                                              StartDateTime = System.DateTime.Now,
                                              PackedStrategy = ""
                                          });
            // The entity added above is only written to the new database by this SaveChanges call.
            context.SaveChanges();
        }
    }
}

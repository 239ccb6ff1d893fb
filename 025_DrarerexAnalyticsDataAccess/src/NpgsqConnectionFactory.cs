/*
 * Entity Framework connection factory that treats its argument as an Npgsql connection string and
 * returns a new PostgreSQL connection without opening it.
 */
using Npgsql;
using System.Data.Common;
using System.Data.Entity.Infrastructure;

namespace Drarerex.Analytics.DataAccess
{
    public class NpgsqConnectionFactory : IDbConnectionFactory
    {
        public System.Data.Common.DbConnection CreateConnection(string nameOrConnectionString)
        {
            return new NpgsqlConnection(nameOrConnectionString);
        }
    }
}

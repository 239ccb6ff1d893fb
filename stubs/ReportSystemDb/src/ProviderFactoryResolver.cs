// Stand-in for the report system's SQL Server: finds the ADO.NET provider of a connection. Mono's
// DbProviderFactories.GetFactory(connection) answers null, so the connection's own factory is asked, and where it
// has none (System.Data.SQLite's netstandard build), the registered factory that makes connections of its type.
using System.Data;
using System.Data.Common;
using System.Data.Entity.Infrastructure;
using System.Reflection;

namespace ReportSystemDb
{
    public class ProviderFactoryResolver : IDbProviderFactoryResolver
    {
        private static readonly PropertyInfo OwnFactory =
            typeof(DbConnection).GetProperty("DbProviderFactory", BindingFlags.Instance | BindingFlags.NonPublic);

        public DbProviderFactory ResolveProviderFactory(DbConnection connection)
        {
            var factory = (DbProviderFactory)OwnFactory.GetValue(connection);
            if (factory != null)
            {
                return factory;
            }

            foreach (DataRow row in DbProviderFactories.GetFactoryClasses().Rows)
            {
                DbProviderFactory candidate;
                try
                {
                    candidate = DbProviderFactories.GetFactory(row);
                }
                catch (System.Exception)
                {
                    // A registered provider whose assembly is absent here.
                    continue;
                }
                using (var probe = candidate.CreateConnection())
                {
                    if (probe != null && probe.GetType() == connection.GetType())
                    {
                        return candidate;
                    }
                }
            }
            return null;
        }
    }
}

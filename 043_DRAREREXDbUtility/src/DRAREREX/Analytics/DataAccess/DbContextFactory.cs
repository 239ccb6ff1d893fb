/*
 * Creates DbContext instances of type T, each on a fresh connection built from a named connection
 * string. When the configuration file has no entry with that name, EF's default
 * SqlConnectionFactory builds the connection string from the name. For tests, an AttachDBFilename
 * that uses |DataDirectory| can be moved into a work directory and optionally given a unique file
 * and catalog name. The connection string and provider factory are resolved once in the
 * constructor and reused by every Create call.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Drarerex.Analytics.DataAccess
{
	public class DbContextFactory<T> : IDbContextFactory<T> where T : DbContext
	{
		private const string SqlDataProvider = "System.Data.SqlClient";

		private string _connectionString;

		private DbProviderFactory _providerFactory;

		public DbContextFactory(string nameOfConnectionString, bool useFullPath, bool useUniqueDbFileName, string testWorkDirectory)
		{
			Trace.Assert(!string.IsNullOrEmpty(nameOfConnectionString), "null argument nameOfConnectionString");
			// Trace.Assert reports a failed check but does not throw, so the constructor continues
			// even when these conditions fail.
			Trace.Assert(!nameOfConnectionString.Contains(";"), "nameOfConnectionString can't contains ';' ");
			Trace.Assert(!useFullPath || !string.IsNullOrEmpty(testWorkDirectory), "testWorkDirectory should be set for patchConnectionStringForTest=true");
			ConnectionStringSettings connectionStringSettings = ConfigurationManager.ConnectionStrings[nameOfConnectionString];
			// With no configured entry, the default factory turns the name into a connection, and
			// its string is kept with the provider fixed to SqlClient.
			if (connectionStringSettings == null)
			{
				Trace.Assert(typeof(SqlConnectionFactory) == Database.DefaultConnectionFactory.GetType(), "Supports only SqlConnectionFactory as DefaultConnectionFactory.");
				DbConnection dbConnection = Database.DefaultConnectionFactory.CreateConnection(nameOfConnectionString);
				connectionStringSettings = new ConnectionStringSettings
				{
					Name = nameOfConnectionString,
					ConnectionString = dbConnection.ConnectionString,
					ProviderName = "System.Data.SqlClient"
				};
			}
			_providerFactory = DbProviderFactories.GetFactory(connectionStringSettings.ProviderName);
			// Only when useFullPath is set is the connection string rewritten for tests; otherwise
			// the configured string is used as is.
			if (useFullPath)
			{
				_connectionString = patchConnectionStringForTest(connectionStringSettings, useUniqueDbFileName, testWorkDirectory);
			}
			else
			{
				_connectionString = connectionStringSettings.ConnectionString;
			}
		}

		public DbContextFactory(string nameOfConnectionString)
			: this(nameOfConnectionString, useFullPath: false, useUniqueDbFileName: false, null)
		{
		}

		private DbConnection CreateConnection()
		{
			DbConnection dbConnection = _providerFactory.CreateConnection();
			dbConnection.ConnectionString = _connectionString;
			return dbConnection;
		}

		private static string patchConnectionStringForTest(ConnectionStringSettings settings, bool useUniqueDbFileName, string testWorkDirectory)
		{
			if (string.Equals(settings.ProviderName, "System.Data.SqlClient", StringComparison.OrdinalIgnoreCase))
			{
				SqlConnectionStringBuilder sqlConnectionStringBuilder = new SqlConnectionStringBuilder(settings.ConnectionString);
				// The rewrite needs an AttachDBFilename mentioning DataDirectory; for example
				// "|DataDirectory|Reports.mdf" with work directory "work" becomes
				// "work\Reports.mdf".
				if (!string.IsNullOrEmpty(sqlConnectionStringBuilder.AttachDBFilename) && sqlConnectionStringBuilder.AttachDBFilename.Contains("DataDirectory"))
				{
					sqlConnectionStringBuilder.AttachDBFilename = sqlConnectionStringBuilder.AttachDBFilename.Replace("|DataDirectory|", testWorkDirectory + "\\");
					// With a unique name, "work\Reports.mdf" becomes "work\Reports_<guid>.mdf" and
					// the catalog gets "_<guid>" appended, so parallel tests get separate
					// databases.
					if (useUniqueDbFileName)
					{
						Guid guid = Guid.NewGuid();
						string fileName = Path.GetFileName(sqlConnectionStringBuilder.AttachDBFilename);
						string arg = $"{Path.GetFileNameWithoutExtension(fileName)}_{guid}{Path.GetExtension(fileName)}";
						sqlConnectionStringBuilder.AttachDBFilename = sqlConnectionStringBuilder.AttachDBFilename.Replace(fileName, arg);
						sqlConnectionStringBuilder.InitialCatalog = sqlConnectionStringBuilder.InitialCatalog + "_" + guid;
					}
				}
				return sqlConnectionStringBuilder.ConnectionString;
			}
			// Connection strings for other providers are returned unchanged.
			return settings.ConnectionString;
		}

		public T Create()
		{
			// The new connection is passed as the only constructor argument, so T needs a public
			// constructor taking a DbConnection, as CoreDbContext has.
			return Activator.CreateInstance(typeof(T), CreateConnection()) as T;
		}
	}
}

// Stand-in for the report system's SQL Server: keeps the users' profiles (the stored procedures
// dbo.UserProfile_GetProperties / dbo.UserProfile_SetProperties there) in a table of the SQLite file, one row a
// user and property, holding the property's serialized text. Named as the profile provider in web.config.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data.Common;
using System.Web.Profile;

namespace ReportSystemDb
{
    public class UserProfileStore : ProfileProvider
    {
        private ConnectionStringSettings _connection;

        public override string ApplicationName { get; set; }

        public override void Initialize(string name, NameValueCollection config)
        {
            _connection = ConfigurationManager.ConnectionStrings[config["connectionStringName"] ?? "ReportSystemConnectionString"];
            config.Remove("connectionStringName");
            base.Initialize(name, config);
            execute("CREATE TABLE IF NOT EXISTS [UserProfileProperty] ([UserName] nvarchar(256) NOT NULL, [Name] nvarchar(256) NOT NULL, [Value] ntext NULL, PRIMARY KEY ([UserName], [Name]))");
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection properties)
        {
            var values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in properties)
            {
                if (property.SerializeAs == SettingsSerializeAs.ProviderSpecific)
                {
                    property.SerializeAs = property.PropertyType.IsPrimitive || property.PropertyType == typeof(string)
                        ? SettingsSerializeAs.String
                        : SettingsSerializeAs.Xml;
                }
                values.Add(new SettingsPropertyValue(property));
            }

            var userName = (string)context["UserName"];
            if (string.IsNullOrEmpty(userName))
            {
                return values;
            }
            using (var connection = open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = "SELECT [Name], [Value] FROM [UserProfileProperty] WHERE [UserName] = @userName";
                addParameter(command, "@userName", userName);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var value = values[reader.GetString(0)];
                        if (value != null && !reader.IsDBNull(1))
                        {
                            value.SerializedValue = value.Property.SerializeAs == SettingsSerializeAs.Binary
                                ? (object)Convert.FromBase64String(reader.GetString(1))
                                : reader.GetString(1);
                            value.Deserialized = false;
                            value.IsDirty = false;
                        }
                    }
                }
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            var userName = (string)context["UserName"];
            if (string.IsNullOrEmpty(userName) || !(bool)context["IsAuthenticated"])
            {
                return;
            }
            using (var connection = open())
            {
                foreach (SettingsPropertyValue value in values)
                {
                    if (!value.IsDirty)
                        continue;
                    var serialized = value.SerializedValue;
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "INSERT OR REPLACE INTO [UserProfileProperty] ([UserName], [Name], [Value]) VALUES (@userName, @name, @value)";
                        addParameter(command, "@userName", userName);
                        addParameter(command, "@name", value.Name);
                        addParameter(command, "@value", serialized is byte[] ? Convert.ToBase64String((byte[])serialized) : serialized ?? DBNull.Value);
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        public override int DeleteProfiles(string[] usernames)
        {
            int deleted = 0;
            using (var connection = open())
            {
                foreach (var userName in usernames)
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "DELETE FROM [UserProfileProperty] WHERE [UserName] = @userName";
                        addParameter(command, "@userName", userName);
                        deleted += command.ExecuteNonQuery() > 0 ? 1 : 0;
                    }
                }
            }
            return deleted;
        }

        public override int DeleteProfiles(ProfileInfoCollection profiles)
        {
            var names = new System.Collections.Generic.List<string>();
            foreach (ProfileInfo profile in profiles)
                names.Add(profile.UserName);
            return DeleteProfiles(names.ToArray());
        }

        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate)
        {
            return 0;
        }

        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate)
        {
            return 0;
        }

        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new ProfileInfoCollection();
        }

        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new ProfileInfoCollection();
        }

        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new ProfileInfoCollection();
        }

        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new ProfileInfoCollection();
        }

        private DbConnection open()
        {
            var connection = DbProviderFactories.GetFactory(_connection.ProviderName).CreateConnection();
            connection.ConnectionString = _connection.ConnectionString;
            connection.Open();
            return connection;
        }

        private void execute(string sql)
        {
            using (var connection = open())
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        private static void addParameter(DbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }
    }
}

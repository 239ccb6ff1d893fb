/*
 * Defines a typed user profile and the provider that loads and saves it through two stored
 * procedures on a configured connection. ReportSystemProfile reads and writes Lang, Password,
 * ShowTitlesOnVideo and Email through ProfileBase, which calls the provider. GetPropertyValues
 * builds one value per requested property and fills it from the single row that
 * UserProfile_GetProperties returns. SetPropertyValues packs the values with prepareDataForSaving
 * and passes them to UserProfile_SetProperties. Both directions share one format: a names string
 * of name:S|B:start:length: entries that point into either a joined text string or a byte buffer.
 * The delete and search overrides do nothing.
 */
using System.Web.Profile;
using System.Web;
using System.Configuration.Provider;
using System.Configuration;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data.Common;
using System.Data;
using System.Web.Configuration;
using System.Web.Hosting;
using System;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Security
{
    /// <summary>
    /// Профиль пользователя
    /// </summary>
    public class ReportSystemProfile : ProfileBase
    {
        /// <summary>
        /// Получить профиль по имени пользователя
        /// </summary>
        /// <param name="userName">имя пользователя</param>
        /// <returns>профиль пользователя</returns>
        public static ReportSystemProfile ForUser(string userName)
        {
            // Create builds the profile through the configured provider. The cast works only when
            // the site's profile type is this class, and throws InvalidCastException otherwise.
            return (ReportSystemProfile)ReportSystemProfile.Create(userName);
        }

        /// <summary>
        /// Получить текущий профиль пользователя
        /// </summary>
        public static ReportSystemProfile Current
        {
            get
            {
                // The as cast yields null when the request has no profile or it is of another
                // type, so callers must check for null.
                return HttpContext.Current.Profile as ReportSystemProfile;
            }
        }
 
        /// <summary>
        /// Язык для пользователя
        /// </summary>
        public virtual string Lang
        {
            get
            {
                // The name must match a profile property declared in configuration. ProfileBase
                // asks the provider for values the first time one is read.
                return ((string)(this.GetPropertyValue("Lang")));
            }
            set
            {
                this.SetPropertyValue("Lang", value);
            }
        }

        /// <summary>
        /// Пароль для доступа к плееру
        /// </summary>
        public virtual string Password
        {
            get
            {
                return ((string)(this.GetPropertyValue("Password")));
            }
            set
            {
                this.SetPropertyValue("Password", value);
            }
        }

        /// <summary>
        /// Показывается в плеере или нет название списка и время записи
        /// </summary>
        public virtual bool ShowTitlesOnVideo
        {
            get
            {
                // This is a value type, so parseDataFromDB never sets it to null. With no stored
                // entry it keeps its configured default.
                return ((bool)(this.GetPropertyValue("ShowTitlesOnVideo")));
            }
            set
            {
                this.SetPropertyValue("ShowTitlesOnVideo", value);
            }
        }

        /// <summary>
        /// Адрес электронного ящика
        /// </summary>
        public virtual string Email
        {
            get
            {
                return ((string)(this.GetPropertyValue("Email")));
            }
            set
            {
                this.SetPropertyValue("Email", value);
            }
        }
    }

    /// <summary>
    /// Поставщик настроек профиля
    /// </summary>
    public class ReportSystemProfileProvider : ProfileProvider
    {
        /// <summary>
        /// Set once in Initialize and used by every database call.
        /// </summary>
        string _connectionString;

        string getConnectionString(NameValueCollection config)
        {
            // Fills in the default name so that a provider entry without connectionStringName
            // still resolves. An unknown name makes the indexer return null, and the next line
            // then throws.
            if (!config.AllKeys.Contains("connectionStringName")) config["connectionStringName"] = "ReportSystemConnectionString";

            string connectionStringName = config["connectionStringName"];

            return ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString;
        }

        public override void Initialize(string name, NameValueCollection config)
        {
            // The base class runs first, with the config as given.
            base.Initialize(name, config);

            _connectionString = getConnectionString(config);
            
            // If no ApplicationName is provided, get it from the Configuration file.
            if (config["applicationName"] == null || config["applicationName"].Trim() == "")
            {
                // Falls back to the application's virtual path, such as "/reports", when the entry
                // is missing or blank.
                this.ApplicationName = System.Web.Hosting.HostingEnvironment.ApplicationVirtualPath;
            }
            else
            {
                this.ApplicationName = config["applicationName"];
            }
        }

        public override string ApplicationName
        {
            get;
            set;
        }

        /// <summary>
        /// This and the deletion, search and count members below are no-ops. Nothing is removed,
        /// counts are zero and collections are empty, so profile administration through these calls
        /// has no effect.
        /// </summary>
        public override int DeleteInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate)
        {
            return 0;
        }

        public override int DeleteProfiles(string[] usernames)
        {
            return 0;
        }

        public override int DeleteProfiles(ProfileInfoCollection profiles)
        {
            return 0;
        }

        public override ProfileInfoCollection FindInactiveProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new ProfileInfoCollection();
        }

        public override ProfileInfoCollection GetAllInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new ProfileInfoCollection();
        }

        public override int GetNumberOfInactiveProfiles(ProfileAuthenticationOption authenticationOption, DateTime userInactiveSinceDate)
        {
            return 0;
        }

        public override ProfileInfoCollection FindProfilesByUserName(ProfileAuthenticationOption authenticationOption, string usernameToMatch, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new ProfileInfoCollection();
        }

        public override ProfileInfoCollection GetAllProfiles(ProfileAuthenticationOption authenticationOption, int pageIndex, int pageSize, out int totalRecords)
        {
            totalRecords = 0;
            return new ProfileInfoCollection();
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext sc, SettingsPropertyCollection properties)
        {
            // Returns one entry per requested property, starting from defaults. Database rows only
            // override them.
            SettingsPropertyValueCollection svc = new SettingsPropertyValueCollection();

            // Make sure we have at least one property to retrieve.
            if (properties.Count < 1) return svc;

            // An empty or missing user name leaves every property at its default without touching
            // the database.
            var un = (string)sc["UserName"];

            foreach (SettingsProperty prop in properties)
            {
                // Provider-specific serialization is settled here: primitives and strings as text,
                // everything else as XML. This choice decides whether SerializedValue ends up as a
                // string.
                if (prop.SerializeAs == SettingsSerializeAs.ProviderSpecific)
                {
                    if (prop.PropertyType.IsPrimitive || prop.PropertyType == typeof(string))
                        prop.SerializeAs = SettingsSerializeAs.String;
                    else
                        prop.SerializeAs = SettingsSerializeAs.Xml;
                }
                svc.Add(new SettingsPropertyValue(prop));
            }
            // Go the database and populate the svc collection with the property values.
            if(!string.IsNullOrEmpty(un))
                getPropertyValuesFromDatabase(un, svc);

            return svc;
        }

        /// <summary>
        /// Commandtimeout 
        /// </summary>
        int commandTimeout
        {
            // SqlCommand timeout in seconds, shared by both stored procedure calls.
            get { return 3000; }
        }
        
        /// <summary>
        /// Create input parameter for <see cref="System.Data.SqlClient.SqlCommand"/>" 
        /// </summary>
        /// <param name="paramName">name of parameter</param>
        /// <param name="dbType">parameter type in database</param>
        /// <param name="objValue">value to be put in parameter</param>
        /// <returns>SqlParameter instance</returns>
        SqlParameter createInputParam(string paramName, SqlDbType dbType, object objValue)
        {
            SqlParameter param = new SqlParameter(paramName, dbType);
            // Null becomes an empty string rather than DBNull, so the procedures never receive a
            // NULL parameter.
            if (objValue == null)
                objValue = string.Empty;
            param.Value = objValue;
            return param;
        }

        private void getPropertyValuesFromDatabase(string userName, SettingsPropertyValueCollection svc)
        {
            HttpContext context = HttpContext.Current;

            string names = null;
            string values = null;
            byte[] buf = null;

            if (context != null)
            {
                if (context.Request.IsAuthenticated == false)
                    _ = context.Request.AnonymousID;
                else
                    _ = context.User.Identity.Name;
            }

            using (SqlConnection conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                const string cmdText = "dbo.UserProfile_GetProperties";                
                SqlCommand cmd = new SqlCommand(cmdText, conn)
                {
                    CommandTimeout = commandTimeout,
                    CommandType = System.Data.CommandType.StoredProcedure,
                    Parameters = { 
                        createInputParam("@UserName", SqlDbType.NVarChar, userName)
                    }
                };

                // Only the first row matters. Column 0 holds the packed names, column 1 the joined
                // text values and column 2 the binary buffer.
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.SingleRow);

                if (reader.Read())
                {
                    names = reader.GetString(0);
                    values = reader.GetString(1);

                    // GetBytes with a null buffer returns the field's total length. That length
                    // sizes the array for the second call, which copies the bytes.
                    int bufLen = (int)reader.GetBytes(2, 0, null, 0, 0);
                    buf = new byte[bufLen];
                    reader.GetBytes(2, 0, buf, 0, bufLen);
                    // Example: names "Lang:S:0:2:ShowTitlesOnVideo:S:2:4:" splits into nine parts,
                    // the last one empty.
                    parseDataFromDB(names.Split(':'), values, buf, svc);
                }
            }
        }


        /// <summary>
        /// Parse settings from data base
        /// </summary>
        /// <param name="names"></param>
        /// <param name="values"></param>
        /// <param name="buf"></param>
        /// <param name="properties">settings</param>
        private static void parseDataFromDB(string[] names, string values, byte[] buf, SettingsPropertyValueCollection properties)
        {
            // Any null input leaves the values as GetPropertyValues built them.
            if (names == null || values == null || buf == null || properties == null)
                return;

            try
            {
                // Each entry takes four parts: name, S or B, start and length. Integer division
                // drops the empty part after the final colon, so nine parts give two entries. With
                // values "ruTrue", Lang reads Substring(0, 2) = "ru" and ShowTitlesOnVideo reads
                // Substring(2, 4) = "True".
                for (int iter = 0; iter < names.Length / 4; iter++)
                {
                    string name = names[iter * 4];
                    // Names the caller did not request return null and are skipped.
                    SettingsPropertyValue pp = properties[name];

                    if (pp != null)
                    {
                        int startPos = Int32.Parse(names[iter * 4 + 2], CultureInfo.InvariantCulture);
                        int length = Int32.Parse(names[iter * 4 + 3], CultureInfo.InvariantCulture);

                        // Length -1 marks a stored null. For reference types the value is set to
                        // null and flagged as deserialized, so it is not rebuilt from
                        // SerializedValue. Value types keep their default.
                        if (length == -1 && !pp.Property.PropertyType.IsValueType)
                        {
                            pp.PropertyValue = null;
                            pp.IsDirty = false;
                            pp.Deserialized = true;
                        }

                        // Text and binary entries are applied only when the slice fits inside its
                        // source. Slices out of range, or of length zero, leave the default in
                        // place.
                        if (names[iter * 4 + 1] == "S" && startPos >= 0 && length > 0 && values.Length >= startPos + length)
                        {
                            pp.SerializedValue = values.Substring(startPos, length);
                        }

                        if (names[iter * 4 + 1] == "B" && startPos >= 0 && length > 0 && buf.Length >= startPos + length)
                        {
                            byte[] buf2 = new byte[length];
                            Buffer.BlockCopy(buf, startPos, buf2, 0, length);
                            // SerializedValue receives a copy of just that slice, and
                            // PropertyValue is deserialized from it when first read.
                            pp.SerializedValue = buf2;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Serialize data for saving to database
        /// </summary>
        /// <param name="allNames"></param>
        /// <param name="allValues"></param>
        /// <param name="buf"></param>
        /// <param name="binarySupported"></param>
        /// <param name="properties">settings</param>
        /// <param name="userIsAuthenticated"></param>
        private static void prepareDataForSaving(ref string allNames, ref string allValues, ref byte[] buf, bool binarySupported, SettingsPropertyValueCollection  properties, bool userIsAuthenticated)
        {
            // Builds the three packed values that parseDataFromDB reads back. When nothing needs
            // saving, allNames keeps the caller's value, and SetPropertyValues detects this
            // through its empty length.
            StringBuilder names = new StringBuilder();
            StringBuilder values = new StringBuilder();
            // With binarySupported false no stream exists, and byte values are turned into Base64
            // text instead.
            using (MemoryStream ms = binarySupported ? new MemoryStream() : null)
            {
                try
                {
                    bool buildNames = false;
                    // The first pass only decides whether any property is dirty and allowed for
                    // this user. If none is, the method returns before writing anything.
                    foreach (SettingsPropertyValue pp in properties)
                    {
                        if (pp.IsDirty)
                        {
                            if (!userIsAuthenticated)
                            {
                                // The AllowAnonymous attribute is read only for anonymous users.
                                // SetPropertyValues passes true, so these branches do not run from
                                // that call.
                                bool allowAnonymous = (bool)pp.Property.Attributes["AllowAnonymous"];
                                if (!allowAnonymous)
                                    continue;
                            }

                            buildNames = true;
                            break;
                        }
                    }

                    if (!buildNames)
                        return;

                    foreach (SettingsPropertyValue pp in properties)
                    {
                        if (!userIsAuthenticated)
                        {
                            bool allowAnonymous = (bool)pp.Property.Attributes["AllowAnonymous"];
                            if (!allowAnonymous)
                                continue;
                        }

                        // The second pass writes every property that is dirty or no longer at its
                        // default, not just the changed ones, so the packed data carries the full
                        // current set.
                        if (pp.IsDirty || !pp.UsingDefaultValue)
                        {
                            int len = 0;
                            int startPos = 0;
                            string propValue = null;

                            // Length -1 records null, both for a deserialized null and for a
                            // missing serialized value. Such entries are written with B and start
                            // 0.
                            if (pp.Deserialized && pp.PropertyValue == null)
                            {
                                len = -1;
                            }
                            else
                            {
                                object sVal = pp.SerializedValue;
                                if (sVal == null)
                                {
                                    len = -1;
                                }
                                else
                                {
                                    if (!(sVal is string) && !binarySupported)
                                        sVal = Convert.ToBase64String((byte[])sVal);

                                    if (sVal is string)
                                    {
                                        propValue = (string)sVal;
                                        len = propValue.Length;
                                        // Start is the offset in the joined text before this value
                                        // is appended. Example: after "ru" for Lang, "True" for
                                        // ShowTitlesOnVideo starts at 2 with length 4.
                                        startPos = values.Length;
                                    }
                                    else
                                    {
                                        byte[] b = (byte[])sVal;
                                        // Binary values go at the stream's current end, and start
                                        // is that offset, so bytes from several properties lie
                                        // back to back.
                                        startPos = (int)ms.Position;
                                        ms.Write(b, 0, b.Length);
                                        ms.Position = startPos + b.Length;
                                        len = b.Length;
                                    }
                                }
                            }

                            // Every entry, null ones included, ends with a colon, which is why the
                            // parsed names array ends with an empty part.
                            names.Append(pp.Name + ":" + (propValue != null ? "S" : "B") + ":" + startPos.ToString(CultureInfo.InvariantCulture) + ":" + len.ToString(CultureInfo.InvariantCulture) + ":");

                            if (propValue != null)
                                values.Append(propValue);
                        }
                    }

                    // buf is set only in binary mode. Otherwise it keeps the caller's value.
                    if (binarySupported)
                        buf = ms.ToArray();
                }
                finally
                {
                    if (ms != null)
                        ms.Close();
                }
            }

            allNames = names.ToString();
            allValues = values.ToString();
        }

        public override void SetPropertyValues(SettingsContext sc, SettingsPropertyValueCollection properties)
        {
            string un = (string)sc["UserName"];
            
            bool isAuthenticated = (bool)sc["IsAuthenticated"];
            
            // Make sure we have at least one property to set, and a username.
            if (un == null || un.Length < 1 || properties.Count < 1) return;

            // Ignore user's profile if not authenticated
            if (!isAuthenticated) return;

            string names = string.Empty;
            string values = string.Empty;

            byte[] buf = null;

            // Binary is always supported here, so byte values go to the Image parameter rather
            // than being Base64 encoded.
            prepareDataForSaving(ref names, ref values, ref buf, true, properties, isAuthenticated);

            // No property needed saving, so the database is not called.
            if (names.Length == 0) return;

            using (SqlConnection conn = new SqlConnection(_connectionString))
            {
                conn.Open();

                const string cmdText =  "dbo.UserProfile_SetProperties";
                // Names and text values go as NText and the buffer as Image. The packed format
                // matches what parseDataFromDB expects when the row is read back.
                SqlCommand cmd = new SqlCommand(cmdText, conn)
                {
                    CommandTimeout = commandTimeout,
                    CommandType = System.Data.CommandType.StoredProcedure,
                    Parameters = {
                         createInputParam("@UserName", SqlDbType.NVarChar, un)
                        , createInputParam("@PropertyNames", SqlDbType.NText, names)
                        , createInputParam("@PropertyValuesString", SqlDbType.NText, values)                            
                        , createInputParam("@PropertyValuesBinary", SqlDbType.Image, buf)
                    }
                };

                cmd.ExecuteNonQuery();
            }
        }
    }
}

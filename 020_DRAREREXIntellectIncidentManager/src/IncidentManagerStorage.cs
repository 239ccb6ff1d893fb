/*
 * Keeps one lazily created shared instance that prepares the Intellect database from an embedded
 * SQL script and stores each user's report list as comma-joined text in the
 * OBJ_IM_ACCESS_TO_REPORTS table. UpdateDatabase reads the script from the assembly's resources,
 * splits it on GO separators and runs each batch in its own context. GetUserReports and
 * SaveReportsForUser read and upsert one row per login, treating a null login as an empty string.
 * Failures inside their try blocks are logged and turned into false or an empty list instead of
 * being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;

namespace DRAREREX.Intellect.IncidentManager
{
    public class IncidentManagerStorage
    {
        private static IncidentManagerStorage _instance;

        private IncidentManagerStorage()
        { }



        #region ------------- Подключение и создание базы ------------------------

        public static IncidentManagerStorage GetInstance()
        {
            // The first call creates the instance and every later call returns that same object.
            if(_instance == null)
            {
                _instance = new IncidentManagerStorage();
            }

            return _instance;
        }
        

        /// <summary>
        ///   Создает базу данных, если ее не существует.
        ///   Проверяет необходимость обновления БД и выполняет обновление БД, если необходимо
        /// </summary>
        /// <returns>Возвращает true если база данных создана или обновлена. Иначе false</returns>
        public bool UpdateDatabase()
        {
            string resourceName = "DRAREREX.Intellect.IncidentManager.Scripts.IncidentManagerScripts.sql";

            try
            {

                string ddlTotal = "";
                Assembly asm = GetType().Assembly;
                // If the resource name matches nothing, the stream is null, the StreamReader
                // constructor throws, and the inner catch logs it and returns false.
                using (Stream stream = asm.GetManifestResourceStream(resourceName))
                {
                    try
                    {
                        using (var reader = new StreamReader(stream))
                            ddlTotal = reader.ReadToEnd();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "Error retrieving from Resources. Tried '" + resourceName + "'\r\n");
                        return false;
                    }

                }

                // Splits on GO with whitespace on both sides, in any letter case, and drops that
                // whitespace, so "A\nGO\nB" gives "A" and "B"; a GO at the very start or end of
                // the text is not split off.
                string[] cmdlist = System.Text.RegularExpressions.Regex.Split(ddlTotal, "\\s[Gg][Oo]\\s");

                for (int j = 0, count = cmdlist.Length; j < count; j++)
                {
                    string cmd = cmdlist[j].Trim();
                    // The piece after a final GO is usually blank, so it is skipped rather than
                    // sent to the server.
                    if (string.IsNullOrWhiteSpace(cmd))
                    {
                        Log.Debug("skip empty");
                        continue;
                    }

                    // Each batch gets a fresh context, and an exception in one batch leaves the
                    // loop through the outer catch while earlier batches stay applied.
                    using (DRAREREX_DBContext context = new DRAREREX_DBContext(DBSettings.IntellectDB))
                    {
                        context.Database.ExecuteSqlCommand(cmd);
                    }

                }

            } 
            catch (Exception ex)
            {
                Log.Error(ex, "Updates IncidentManager database with script {0} failed.", resourceName);
                return false;
            }

            return true;
        }

        #endregion


        #region ------------------- Пользовательское хранение настроек -----------------------

        public IEnumerable<string> GetUserReports(string username)
        {
            using (DRAREREX_DBContext context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    string updateSql = "SELECT reports FROM OBJ_IM_ACCESS_TO_REPORTS WHERE user_login=@p0";

                    // FirstOrDefault yields null when the login has no row, which falls through to
                    // the empty list below.
                    var reports = context.Database.SqlQuery<string>(updateSql, username ?? string.Empty).FirstOrDefault();
                    if (!string.IsNullOrEmpty(reports))
                    {
                        // Entries are not trimmed, so "a, b" yields "a" and " b".
                        return reports.Split(',');
                    }
                }
                catch(Exception ex)
                {
                    Log.Error(ex, "Cannot set report rights to user in incident manager!");
                    
                }
                // Если ничего не смогли взять или не нашли запись в базе
                return new List<string>();
            }
        }


        public bool SaveReportsForUser(string username, string[] reports)
        {
            using (DRAREREX_DBContext context = new DRAREREX_DBContext(DBSettings.IntellectDB))
            {
                try
                {
                    // The IF EXISTS branch keeps a single row per login by updating it instead of
                    // inserting a second one.
                    string updateSql = @"IF EXISTS (SELECT * FROM [dbo].[OBJ_IM_ACCESS_TO_REPORTS] WHERE user_login=@p0)
                                        UPDATE [dbo].[OBJ_IM_ACCESS_TO_REPORTS] SET reports = @p1 WHERE user_login=@p0
                                   ELSE
                                        INSERT INTO [dbo].[OBJ_IM_ACCESS_TO_REPORTS] (user_login, reports) VALUES(@p0,@p1)";
                    // {"r1","r2"} is stored as "r1,r2", and an empty array stores "" which
                    // GetUserReports reads back as an empty list; a null array throws in Join and
                    // ends in the catch with false.
                    context.Database.ExecuteSqlCommand(updateSql, username ?? string.Empty, string.Join(",",reports));
                }
                catch(Exception ex)
                {
                    Log.Error(ex, "Exception in method IncidentManager.GetUserReports");
                    return false;
                }

                return true;
            }
        }
        #endregion
    }
}

using System;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using System.IO;

namespace PostgresCustomActions
{
    /// <summary>
    /// What the registry tells of a Postgres service: registered with its folder and settings, not there,
    /// or unreadable.
    /// </summary>
    public enum PostgresInstallStatus { Installed, Absent, Error }

    public struct PostgreServicesParams
    {
        public string Dir { get; set; }
        public string DataDir { get; set; }
        public string Port { get; set; }
        public string SuperUser { get; set; }
        public string ProductVersion { get; set; }
        public string RaftFeature { get; set; }
    }
    
    /// <summary>
    /// Параметры локальной Postgres-базы, устаноыленной отдельным инсталлятором Postgres и ассоциированной с сервисом PostgreSQLService
    /// </summary>
    public static class PostgresInstallParams
    {
        /// <summary>
        /// Получить содержимое реестра для локальной инсталляции Postgres, с которой идет работа
        /// </summary>
        /// <param name="serviceName">Имя сервиса Postgres</param>
        /// <param name="postgresParams">Структура, содержащая путь к базе данных, к каталогу установленного сервера и
        /// структурный объект, потрохами которого требуется поработать. На выходе в поля структуры сохраняется то, что прочитано в реестре</param>
        /// <returns>Enum значение, определяющее, зарегистрирована ли Postgres</returns>
        public static PostgresInstallStatus GetNgpPostgresServiceParams(string serviceName, out PostgreServicesParams postgresParams)
        {
            // The out parameter is assigned up front, so callers receive a default struct even
            // when the result is Absent or Error.
            postgresParams = new PostgreServicesParams();

            try
            {
                using (RegistryKey registryKeyServices = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PostgreSQL\Services"))
                {
                    if (registryKeyServices == null)
                        return PostgresInstallStatus.Absent;

                    string[] names = registryKeyServices.GetSubKeyNames();
                    if (names.Length == 0)
                        return PostgresInstallStatus.Absent;
                    // Service names are compared with exact, case-sensitive array matching,
                    // although registry key names themselves are case-insensitive.
                    if (Array.IndexOf(names, serviceName) != -1)
                    {
                        //Массив зарегистрированных сервисов содержит имя того сервиса, с которым мы работаем и читаем его параметры
                        using (RegistryKey postgresService = registryKeyServices.OpenSubKey(serviceName))
                        {
                            if (postgresService == null)
                                return PostgresInstallStatus.Absent;
                            //постgres сервис выключен, все равно он есть:
                            postgresParams.Dir = GetDefaultPathToPostgres();
                            // ToString on a missing value throws NullReferenceException, which the
                            // catch turns into Error. Only SuperUser and RaftFeature tolerate a missing value.
                            postgresParams.DataDir = postgresService.GetValue("Data Directory").ToString();
                            postgresParams.SuperUser = postgresService.GetValue("Database Superuser")?.ToString();
                            postgresParams.RaftFeature = postgresService.GetValue("RaftFeature")?.ToString();
                            postgresParams.ProductVersion = postgresService.GetValue("Version").ToString();
                            // If Dir is null, Path.Combine throws and the result becomes Error,
                            // even though the service key itself exists.
                            bool serverSoftwareExists = File.Exists(Path.Combine(postgresParams.Dir, "bin", "postgres.exe"));
                            // Raft is on only when the registry value is exactly "1". In that case
                            // the port is not read from postgresql.conf and stays null, so the
                            // server counts as installed only if bin\postgres.exe exists under
                            // Dir.
                            if(postgresParams.RaftFeature!="1")//в postgres raft либо мастер, либо реплика - это позволяет работать только по заранее назначенному порту:
                                postgresParams.Port = ReadPortFromPostgresConfig(postgresParams.DataDir);
                            // Installed needs a port or the server binary, plus a non-empty Dir
                            // and SuperUser. Every other path through this block falls through to
                            // Absent.
                            if ((!String.IsNullOrEmpty(postgresParams.Port)
                                || serverSoftwareExists)
                                && !String.IsNullOrEmpty(postgresParams.Dir)
                                && !String.IsNullOrEmpty(postgresParams.SuperUser))
                                return PostgresInstallStatus.Installed;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                // Any exception while reading the registry is reported as Error, not Absent.
                return PostgresInstallStatus.Error;
            }

            return PostgresInstallStatus.Absent;
        }

        /// <summary>
        /// Получить из реестра путь, по которому установлены утилиты psql.exe и pg utilities
        /// </summary>
        /// <returns>Полный путь к утилитам Postgres</returns>
        public static string GetDefaultPathToPostgres()
        {
            try
            {
                // Installation keys are tried from newest to oldest, so when several are
                // registered, postgresql-10 takes precedence over 9.5 and 9.3.
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PostgreSQL\Installations\postgresql-10")
                                          ?? Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PostgreSQL\Installations\postgresql-9.5")
                                          ?? Registry.LocalMachine.OpenSubKey(@"SOFTWARE\PostgreSQL\Installations\postgresql-9.3");
                if (registryKey == null)
                    return null;

                return registryKey.GetValue("Base Directory").ToString();
            }
            catch(Exception e)
            {
                // Any registry failure, including a missing "Base Directory" value, yields null
                // rather than an exception.
                return null;
            }
        }

        /// <summary>
        /// Получить номер порта, на котором "слушает" установленный локальный сервер Postgres, нужно для того, чтобы выполнять
        /// подключения к локальному серверу Postgres
        /// </summary>
        /// <param name="postgresDataDir">Директория, где лежит файл postgresql.conf</param>
        /// <returns>Номер TCP порта</returns>
        private static string ReadPortFromPostgresConfig(string postgresDataDir)
        {
            string port = String.Empty;
            try
            {
                //Находим строку типа port = 5432  # (change requires restart)
                string[] configContent = File.ReadAllLines(Path.Combine(postgresDataDir, "postgresql.conf"));
                foreach (string s in configContent)
                {
                    // Only the first line containing "port =" is examined. If that line is
                    // commented out or lacks the exact restart comment, the regex fails to match
                    // and the port stays empty.
                    if (s.Contains("port ="))
                    {
                        // The regex matches a line such as "port = 5432  # (change requires
                        // restart)". Group 1 captures "5432", and the spacing and trailing comment
                        // must appear exactly in that form.
                        Regex reg = new Regex(@"^port = ([0-9]+)(.*)# \(change requires restart\)$");
                        port = reg.Match(s).Groups[1].Value;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
            }
            // Returns an empty string when the file is unreadable or no line matches, never null.
            return port;
        }
    }
}

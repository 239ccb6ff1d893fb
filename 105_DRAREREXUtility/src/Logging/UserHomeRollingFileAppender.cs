/*
 * Log4net rolling file appender that moves any configured log file name into a per-user folder
 * under local application data. The folder is built from a fixed company folder, the product name
 * and "Logs". The product name comes from the entry assembly's product attribute, or else from the
 * ProductName app setting.
 */
using System;
using System.IO;
using System.Reflection;
using log4net.Appender;

namespace DRAREREX.Utility.Logging
{
    /// <summary>
    /// An appender which rolls over log files if they get too big
    /// </summary>
    public class UserHomeRollingFileAppender : RollingFileAppender
    {
        private const string PRODUCT_NAME_PROPERTY = "ProductName";
        private const string LOGS_FOLDER = "Logs";

        /// <summary>
        /// Make file path absolute
        /// </summary>
        public override string File
        {
            get { return base.File; }
            // log4net assigns File from configuration, so every configured name is rewritten here.
            // For example, "app.log" with product "X" becomes LocalApplicationData, then the
            // company folder, then X\Logs\app.log.
            set { base.File = getAbsoluteLogFilePath(value); }
        }

        /// <summary>
        /// Log file folder
        /// </summary>
        public static string LogsFolderPath
        {
            get
            {
                // Recomputed on every access, so the product lookup runs, and can throw, each
                // time.
                string basePath = 
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                    + Path.DirectorySeparatorChar + "NorviVio"
                    + Path.DirectorySeparatorChar + getProductName();

                return Path.Combine(basePath, LOGS_FOLDER);
            }
        }

        private static string getAbsoluteLogFilePath(string value)
        {
            // Path.Combine returns value unchanged when value is already rooted, so an absolute
            // path in the configuration is kept as it is.
            return Path.Combine(LogsFolderPath, value);
        }

        private static string getProductName()
        {
            string product;
            if (!tryGetProductNameFromEntryAssembly(out product))
            {
                // The configuration file is used only when the entry assembly is missing or has no
                // non-empty product attribute.
                product = System.Configuration.ConfigurationManager.AppSettings[PRODUCT_NAME_PROPERTY];                
            }

            if (String.IsNullOrEmpty(product))
            {
                // Throws rather than fall back to a default, so the File setter fails if neither
                // source provides a name.
                throw new ApplicationException("Cannot get product name. It must be defined in application assembly or configuration file.");
            }

            return product;
        }

        private static bool tryGetProductNameFromEntryAssembly(out string product)
        {
            product = null;
            // GetEntryAssembly returns null when the process was not started from a managed
            // executable, for example under an unmanaged host.
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                return false;
            }

            object[] productAttrs = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
            if (productAttrs.Length > 0)
            {          
                product = ((AssemblyProductAttribute) productAttrs[0]).Product;
            }

            return !String.IsNullOrEmpty(product);
        }
    }
}

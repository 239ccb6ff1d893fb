/*
 * Base for the support operations. Execute wraps the subclass's ExecuteOperation with start and
 * finish debug logging, turns exceptions into a success flag and measures the elapsed time in
 * whole seconds. Subclasses set Description and IsHidden in their constructors. They can call
 * CreateFileFromResource to extract a named file from the tools archive in the utility folder with
 * 7za.exe, and DecoratePathByQuoteIfNeeded when building command lines.
 */
namespace DRAREREX.LanriNix.Support.Operations
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using global::Support;
    using DRAREREX.LanriNix.Support.Const;
    using DRAREREX.LanriNix.Support.Contracts;
    using DRAREREX.Framework.BaseUtils.Logging;

    public abstract class AbstractOperation : IOperation
    {
        private const string ARCHIVER_FILENAME = "7za.exe";
        private const string TOOLS_TEMP_FILENAME = "tools.tmp";
        /// <summary>
        /// Holds the extraction process started by CreateFileFromResource; Execute resets it to
        /// null only after ExecuteOperation returns normally.
        /// </summary>
        protected ProcessEx CurrentProcess;

        protected AbstractOperation()
        {
            this.IsHidden = false;
        }
		
        #region IOperationAccessor Members

        public bool Canceled { get; private set; }

        public bool IsHidden { get; protected set; }

        public string Name
        {
            get { return this.GetType().Name; }
        }

        public string Description { get; protected set; }

        /// <summary>
        /// Only raises the Canceled flag; nothing here stops a running ExecuteOperation, so each
        /// subclass decides whether and when to check it.
        /// </summary>
        public void CancelExecution()
        {
            this.Canceled = true;
        }
        #endregion

        protected ILogger Log
        {
            get
            {
                return DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);
            }
        }

        /// <summary>
        /// Returns the pair (success, elapsed seconds). An UnauthorizedAccessException is logged at
        /// debug level and still reported as success; any other exception is logged as a warning
        /// and reported as failure.
        /// </summary>
        public KeyValuePair<bool, int> Execute()
        {
            DateTime startDate = DateTime.Now;

            bool sucessFlag;
            try
            {
                var operationName = this.GetType().Name;
                this.Log.Debug(string.Format("({0}) Operation starting.", operationName));
                sucessFlag = this.ExecuteOperation();
                this.Log.Debug(string.Format("({0}) Operation executed.", operationName));
                this.CurrentProcess = null;
            }
            catch (UnauthorizedAccessException ex)
            {
                this.Log.Debug(ex, "Executing operation " + this.Description + " exception.");
                sucessFlag = true;
            }
            catch (Exception ex)
            {
                this.Log.Warn(ex, "Executing operation " + this.Description + " failed.");
                sucessFlag = false;
            }

            return new KeyValuePair<bool, int>(sucessFlag, getIntervalInSec(startDate, DateTime.Now));
        }

        /// <summary>
        /// Wraps the path in double quotes only when it contains a space, so C:\My Dir becomes
        /// "C:\My Dir". Other whitespace is not checked, and a null path throws.
        /// </summary>
        protected static string DecoratePathByQuoteIfNeeded(string path)
        {
            if (!path.Contains(" "))
            {
                return path;
            }

            return "\"" + path + "\"";
        }

        /// <summary>
        /// Returns false without running anything if either 7za.exe or tools.tmp is missing from
        /// the utility folder. Otherwise it extracts the entry with the target's file name into the
        /// target's directory, overwriting any existing copy (-aoa). It waits for the process and
        /// returns true whatever its exit code.
        /// </summary>
        protected bool CreateFileFromResource(string filename)
        {
            var path7Za = Path.Combine(Locations.UtilityFolder, ARCHIVER_FILENAME);
            var pathToolsBin = Path.Combine(Locations.UtilityFolder, TOOLS_TEMP_FILENAME);
            if (File.Exists(path7Za) && File.Exists(pathToolsBin))
            {
                var startInfo = new ProcessStartInfo(path7Za, "e \"" + pathToolsBin + "\" \"" + System.IO.Path.GetFileName(filename) + "\" -o\"" + System.IO.Path.GetDirectoryName(filename) + "\" -aoa -p<archive-password>");
                using (var process = this.CurrentProcess = new ProcessEx(startInfo))
                {
                    this.CurrentProcess.RunAndWait();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer with ties to even: 90.6 s gives 91 and 2.5
        /// s gives 2.
        /// </summary>
        private static int getIntervalInSec(DateTime startDate, DateTime finishDate)
        {
            return Convert.ToInt32((finishDate - startDate).TotalSeconds);
        }

        protected abstract bool ExecuteOperation();
    }   
}

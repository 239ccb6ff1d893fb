/*
 * Saves the product version to a text file, then builds a CSV report of product, add-on, TAO and
 * ACE files. Each row holds the file's version, product name, full path, grouped size and local
 * created and modified times. The per-file work runs on a worker thread that the main loop polls
 * every 300 ms. While the count of processed files rises, the loop keeps waiting on the same
 * worker. After a period with no progress, it aborts the worker, records the current file with
 * question marks and starts a new worker on the next file. Rows are sorted, given a header row and
 * written as UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.LanriNix.Support.FileInformationChecker;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class GetModulesInfoOperation : AbstractOperation
    {
        /// <summary>
        /// Length of one polling period; a period in which no file finishes marks the worker as
        /// stuck.
        /// </summary>
        private const int WAITING_PERIOD_FOR_DETERMINING_STUCK_STATE_MS = 300;

        public GetModulesInfoOperation()
        {
            Description = StringResources.GetModulesInfoOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            Log.Debug("Save product version");
            saveProductVersion();

            Log.Debug("Collect packaging information");
            var fileList = new List<FileInfo>();
            using (var binFiles = new DirectoryScan())
            {
                binFiles.AddMask("*.*");
                foreach (var path in Locations.ProductBinaryPaths)
                    binFiles.CollectAllFiles(path);
                binFiles.CollectAllFiles(AddonPathObtainer.Obtain());
                fileList.AddRange(binFiles.Files);
                Log.Debug($"Collect packaging information done, #files={binFiles.Files.Count}");
            }

            Log.Debug("Collect TAO");
            using (var taoFiles = new DirectoryScan())
            {
                taoFiles.AddMask("TAO_*");
                // TAO and ACE folders are scanned only at top level and only for names matching
                // the masks, unlike the recursive-looking product scan above.
                taoFiles.CollectAllFiles(Locations.TaoPath, SearchOption.TopDirectoryOnly);
                fileList.AddRange(taoFiles.Files);
                Log.Debug($"Collect TAO done, #files={taoFiles.Files.Count}");
            }

            Log.Debug("Collect ACE");
            using (var aceFiles = new DirectoryScan())
            {
                aceFiles.AddMask("ACE*");
                aceFiles.CollectAllFiles(Locations.AcePath, SearchOption.TopDirectoryOnly);
                fileList.AddRange(aceFiles.Files);
                Log.Debug($"Collect ACE done, #files={aceFiles.Files.Count}");
            }

            Log.Debug("Prepare method imports");
            var fileEntries = new List<string>();
            // These conversion buffers are captured by every worker and reused for each file, so
            // only one worker may run at a time.
            var sysTime = new Win32Imports.SystemTime();
            var from = new Win32Imports.FileTime();
            var to = new Win32Imports.FileTime();

            //
            // Perform asynchronous
            //

            var en = fileList.GetEnumerator();
            // The enumerator and index are shared with the worker; the worker advances them under
            // indexLock after each finished file, and the main loop reads them there.
            var moveNext = en.MoveNext();
            // True means a new worker must be started at the top of the loop. It starts true,
            // turns false while the running worker makes progress, and turns true again after a
            // stuck worker is aborted.
            var asyncRunning = true;
            var index = 0;
            var tmpIndex = 0;
            FileInfo fi = null;
            Thread t = null;
            Exception internalExc = null;
            var indexLock = new object();
            while (moveNext)
            {
                //
                // Create new thread (starts only if last was complete)
                //

                if (asyncRunning)
                {
                    t = new Thread(() =>
                    {
                        try
                        {
                            do
                            {
                                var addEntry = false;
                                string line = null;
                                try
                                {
                                    // A new worker resumes at the enumerator's current file, so
                                    // after a skip it starts on the file after the stuck one.
                                    fi = en.Current;

                                    // Each time is converted to a Win32 file time, shifted to
                                    // local time, then turned into a SYSTEMTIME before becoming a
                                    // DateTime.
                                    from.lFileTime = fi.CreationTime.ToFileTime();
                                    Win32Imports.LibWrap.FileTimeToLocalFileTime(from, to);
                                    Win32Imports.LibWrap.FileTimeToSystemTime(to, sysTime);
                                    var fiCreated = sysTime.ToDateTime();

                                    from.lFileTime = fi.LastWriteTime.ToFileTime();
                                    Win32Imports.LibWrap.FileTimeToLocalFileTime(from, to);
                                    Win32Imports.LibWrap.FileTimeToSystemTime(to, sysTime);
                                    var fiModified = sysTime.ToDateTime();

                                    var fvi = FileVersionInfo.GetVersionInfo(fi.FullName);
                                    line = $"{Path.GetFileName(fi.FullName)};{fvi.FileVersion};{fvi.ProductName};{fi.FullName};{lengthToStr(fi.Length)};{fiCreated};{fiModified}";
                                    addEntry = true;
                                }
                                finally
                                {
                                    // A file counts as done only once its row is built. If
                                    // building throws, nothing is added, and the exception leaves
                                    // the loop and reaches the outer catch.
                                    if (addEntry)
                                    {
                                        lock (indexLock)
                                        {
                                            fileEntries.Add(line);
                                            moveNext = en.MoveNext();
                                            index++;
                                        }
                                    }
                                }
                            }
                            while (moveNext);
                        }
                        catch (ThreadAbortException)
                        {
                            Log.Debug("Abort async internal loop");
                        }
                        catch (Exception exc)
                        {
                            // Stored rather than rethrown, because the main loop rethrows it once
                            // Join reports the worker has ended.
                            internalExc = exc;
                            Log.Error(exc, "Async internal loop unexpected error");
                        }
                    });
                    t.Start();
                }

                //
                // Waiting for thread
                //

                var complete = t.Join(WAITING_PERIOD_FOR_DETERMINING_STUCK_STATE_MS);
                // remaining is the number of files finished during this period. For example, if
                // index rose from 12 to 17, remaining is 5 and tmpIndex becomes 17.
                int remaining;
                lock (indexLock)
                {
                    remaining = index - tmpIndex;
                    tmpIndex = index;
                }

                //
                // Complete ?
                //

                if (complete)
                {
                    // A worker that ended without an error has emptied the enumerator, so moveNext
                    // is false and the outer loop ends.
                    if (internalExc == null)
                        Log.Debug($"#files={remaining} for remaining period");
                    else
                        throw new InvalidOperationException("[GetModulesInfoOperation]: internal thread loop error", internalExc);
                }
                //
                // Cancel period ?
                //

                else
                {
                    Log.Debug($"#files={remaining} for exhausted period");
                    // Progress in this period (remaining > 0) means the worker is alive: it is
                    // left running and waited on again. Zero progress means it is treated as
                    // stuck.
                    asyncRunning = remaining == 0;
                    if (asyncRunning)
                    {
                        // Joining after Abort ensures the worker has stopped touching the
                        // enumerator and buffers before the main loop moves them.
                        t.Abort();
                        t.Join();

                        //
                        // Do skip current stuck
                        //

                        if (index == tmpIndex)
                        {
                            var skipLine = Path.GetFileName(fi.FullName) + ";?;?;" + fi.FullName + ";" + lengthToStr(fi.Length) + ";?;?";
                            fileEntries.Add(skipLine);
                            Log.Warn($"stuck --> skip: № {index}/{fileList.Count}, {skipLine}");
                            moveNext = en.MoveNext();
                            index++;
                        }
                    }
                }

            }

            //
            // Sort near asynchronous call
            //

            Log.Debug("Write results");
            // Sorted as whole strings, so rows order by file name, which each row starts with. The
            // header is inserted after sorting so it stays on top.
            fileEntries.Sort();
            fileEntries.Insert(0, "File;Version;Product name;Full path;Size;Created;Modified");
            // FileMode.Create replaces an earlier report, and UTF8Encoding(true) writes a byte
            // order mark.
            using (var fs = new FileStream(Path.Combine(Locations.ReportFolder, "modules_version.csv"), FileMode.Create))
            using (var sw = new StreamWriter(fs, new UTF8Encoding(true)))
            {
                foreach (string fe in fileEntries)
                {
                    sw.WriteLine(fe);
                }
            }
            Log.Debug("Finish");
            fileEntries.Clear();
            return true;
        }

        private static void saveProductVersion()
        {
            var productVersion = RegistryHelper.GetProductVersion();
            File.WriteAllText(Path.Combine(Locations.ReportFolder, "product_version.txt"), productVersion);
        }

        /// <summary>
        /// Inserts a comma before every third digit counted from the right, never before the first
        /// digit. For example, 1234567 gives "1,234,567" and 123 stays "123".
        /// </summary>
        private static string lengthToStr(long length)
        {
            var src = length.ToString();
            var groupSymbolCounter = 0;
            var dst = string.Empty;
            for (var i = src.Length - 1; i > -1; i--)
            {
                dst = src[i] + dst;
                if (groupSymbolCounter == 2 && i != 0)
                {
                    dst = "," + dst;
                    groupSymbolCounter = 0;
                }
                else
                    groupSymbolCounter++;
            }

            return dst;
        }
    }
}

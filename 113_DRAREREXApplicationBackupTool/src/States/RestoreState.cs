/*
 * Restores servers from a backup folder holding one .json file per host. Next becomes available
 * once a folder and at least one server are picked; the restore then runs in a background
 * operation with one restore processor per host, collecting their error texts. Afterwards it
 * copies the configuration file and, outside Unix, config.xml, and merges the appSettings and
 * log4net sections of each backed-up exe.config into the matching file in the utilities bin
 * directory. An empty error text counts as success on the result page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using DRAREREX.Application.BackupTool.Contracts;
using DRAREREX.Application.BackupTool.Pages;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Application.BackupTool.Restore;
using DRAREREX.Application.BackupTool.Factory;

namespace DRAREREX.Application.BackupTool.States
{
    internal class RestoreState : AbstractState<RestorePage>
    {
        #region Fields

        /// <summary>
        /// Mask built from the exe.config suffix, used to list backed-up application config files.
        /// </summary>
        private static readonly string _exeConfigFileMask = FileFilterHelper.GetFilesMask(new[] { "exe.config" });
        /// <summary>
        /// Only these top-level elements of an exe.config are taken from the backup; all other
        /// sections of the installed file are kept.
        /// </summary>
        private static readonly string[] _exeConfigSectionsToRestore = new[] { "appSettings", "log4net" };

        #endregion

        public RestoreState(RestorePage page, IState previousState, StatesFactory statesFactory, IBackupBusinessLayerProvider businessLayerProvider) :
            base(page, previousState, statesFactory, businessLayerProvider)
        {
            // Next starts disabled until page_PageUpdated sees both a path and a server.
            SetNextStateAvailability(false);
            page.PageUpdated += page_PageUpdated;
        }

        #region Methods

        public override async ValueTask<IState> GetNextStateAsync()
        {
            var path = TypedPage.Path;
            var servers = TypedPage.Servers;
            // Path and server list are read from the page before the background work starts; any
            // non-empty returned text marks failure and is shown after the failure heading.
            var result = await DoAsync(() => doRestore(path, servers), StringResources.BackupTool_Restore_InProgress);
            return StatesFactory.GetOperationResultState(StringResources.BackupTool_Restore_PageDescription, result.IsNullOrEmpty() ? StringResources.BackupTool_Restore_OperationResult_Ok : StringResources.BackupTool_Restore_OperationResult_Failed + "\n\n\n" + result, BusinessLayerProvider, false);
        }

        private string doRestore(string path, IList<string> servers)
        {
            if (BusinessLayerProvider == null)
            {
                // Without a provider nothing is restored, and this message becomes the error text,
                // so the result page reports failure.
                return $"Connect to domain to restore .json backup files";
            }

            var connectionNode = BusinessLayerProvider.MainRoot.SponsorHostName;
            // OrderBy is stable, so other hosts keep their order and the provider's
            // SponsorHostName goes last: for servers A, S, B with sponsor S the order becomes A,
            // B, S.
            var affectedServers = servers.OrderBy(host => host == connectionNode ? 1 : 0).ToList();

            var error = string.Empty;
            affectedServers.ForEach(
                host =>
                {
                    // Each host's backup is expected as path/host.json, e.g. srv1.json for host
                    // srv1.
                    var file = Path.Combine(path, host + ".json");
                    var processor = BusinessLayerProvider.CreateRestoreProcessor(
                        new RestoreParameters
                        {
                            File = file,
                            Host = host,
                            WorkLocal = true,
                            WorkShared = true,
                            WorkLicense = TypedPage.License,
                            WorkTickets = true,
                            DeleteLocal = true,
                            DeleteShared = true
                        });

                    // Each host's error is appended, so a failure on any host is reported.
                    var hostError = processor.DoWork();
                    if (!string.IsNullOrEmpty(hostError))
                    {
                        // Errors are joined with newlines, so two failing hosts give "e1\ne2".
                        error = string.IsNullOrEmpty(error) ? hostError : error + "\n" + hostError;
                    }
                });

            // These copies and the merge run after all hosts are processed, whether or not any
            // host failed.
            var configFile = ServiceLocator.GetInstance<IConfigurationStorage>().FileName;
            var binDir = PathUtility.GetUtilitiesBinDir();
            FileTransfer.CopyFile(Path.GetFileName(configFile), path, Path.GetDirectoryName(configFile));
            if (!PortabilityUtils.IsRunUnderUnix)
            {
                FileTransfer.CopyFile(@"config.xml", path, binDir);
            }

            mergeExeConfigs(path, binDir);

            return error;
        }

        private void page_PageUpdated(object o, EventArgs e)
        {
            // Next needs both a non-empty path and at least one server.
            SetNextStateAvailability(TypedPage.Path != string.Empty && TypedPage.Servers.Any());
        }

        private static void mergeExeConfigs(string backupDir, string targetDir)
        {
            // Only backed-up exe.config files whose namesake exists in the target directory are
            // merged; the others are ignored.
            foreach (var backupFile in Directory.GetFiles(backupDir, _exeConfigFileMask))
            {
                var targetFile = Path.Combine(targetDir, Path.GetFileName(backupFile));
                if (File.Exists(targetFile))
                {
                    mergeExeConfigSections(backupFile, targetFile);
                }
            }
        }

        private static void mergeExeConfigSections(string backupFile, string targetFile)
        {
            // Both documents are fully loaded before the target is rewritten, so the target file
            // can be overwritten in place. A file without a root element is left untouched.
            var backupDoc = XDocument.Load(backupFile);
            var targetDoc = XDocument.Load(targetFile);
            var backupRoot = backupDoc.Root;
            var targetRoot = targetDoc.Root;
            if (backupRoot == null || targetRoot == null)
            {
                return;
            }

            foreach (var sectionToRestore in _exeConfigSectionsToRestore)
            {
                // Each listed section present in the backup replaces the target's element of the
                // same name, or is appended to the root when the target lacks it; a section
                // missing from the backup leaves the target's copy as is.
                var backupSection = backupRoot.Element(sectionToRestore);
                if (backupSection != null)
                {
                    var targetSection = targetRoot.Element(sectionToRestore);
                    if (targetSection != null)
                    {
                        targetSection.ReplaceWith(backupSection);
                    }
                    else
                    {
                        targetRoot.Add(backupSection);
                    }
                }
            }

            // The result is written indented, as UTF-8 without a byte order mark.
            var settings = new XmlWriterSettings
            {
                Indent = true,
                Encoding = new System.Text.UTF8Encoding(false)
            };

            using (var writer = XmlWriter.Create(targetFile, settings))
            {
                targetDoc.Save(writer);
            }
        }

        #endregion
    }
}

/*
 * Copies diagnostic metadata from the server and supervisor config locations into the report
 * folder. This covers DrMonkey data from the standalone location and from each node folder that
 * has one, plus the Prometheus config. The Prometheus data is copied only when the constructor
 * flag allows it. Missing source folders are skipped without error, so the step returns true even
 * if nothing was copied.
 */
using DRAREREX.LanriNix.Support.Const;
using System.IO;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class SaveSelfAnalyzeOperation : AbstractOperation
    {
        /// <summary>
        /// Gates only the Prometheus database copy; the DrMonkey and config copies run regardless.
        /// </summary>
        private readonly bool _allowSelfAnalyzeDataCollection;
        
        private readonly string PROMETHEUS_CONF = Path.Combine("Metadata", "prometheus", "config");

        private readonly string PROMETHEUS_DB = Path.Combine("Metadata", "prometheus", "data");

        private readonly string STANDALONE_DRMONKEY_DATA = Path.Combine("Metadata", "drmonkey");
        
        private readonly string FAILOVER_DRMONKEY_DATA_PREFFIX = "Nodes";

        private readonly string FAILOVER_DRMONKEY_DATA_SUFFIX = "drmonkey";

        public SaveSelfAnalyzeOperation(bool allowSelfAnalyzeDataCollection)
        {
            _allowSelfAnalyzeDataCollection = allowSelfAnalyzeDataCollection;
            Description = StringResources.SaveSelfAnalyzeOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            Log.Debug("Copy drmonkey data.");
            copyDrMonkeyData();

            Log.Debug("Copy prometheus config.");
            copyPrometheusConfig();

            if (_allowSelfAnalyzeDataCollection)
            {
                Log.Debug("Copy prometheus database.");
                copyPrometheusDataBase();
            }

            return true;
        }

        private void copyPrometheusConfig()
        {
            // The server and supervisor configs go into their own subfolders of the Prometheus
            // folder, each under its own last path part.
            string destPath = Path.Combine(Locations.ReportFolder, "Prometheus");
            copyDirectory(Path.Combine(Locations.ServerConfigPath, PROMETHEUS_CONF), Path.Combine(destPath, "Server"));
            copyDirectory(Path.Combine(Locations.SupervisorConfigPath, PROMETHEUS_CONF), Path.Combine(destPath, "Supervisor"));
        }

        private void copyPrometheusDataBase()
        {
            string destPath = Path.Combine(Locations.ReportFolder, "Prometheus");
            // Uses the same Server and Supervisor targets as the config copy. The source's last
            // folder name keeps the two apart, e.g. Prometheus\Server\data next to
            // Prometheus\Server\config.
            copyDirectory(Path.Combine(Locations.ServerConfigPath, PROMETHEUS_DB), Path.Combine(destPath, "Server"));
            copyDirectory(Path.Combine(Locations.SupervisorConfigPath, PROMETHEUS_DB), Path.Combine(destPath, "Supervisor"));
        }

        private void copyDrMonkeyData()
        {
            string destPath = Path.Combine(Locations.ReportFolder, "DrMonkey");
            // Standalone data lands in DrMonkey\drmonkey, because copyDirectory adds the source's
            // last folder name.
            copyDirectory(Path.Combine(Locations.ServerConfigPath, STANDALONE_DRMONKEY_DATA), destPath);
            // Each node's data lands in DrMonkey\<node folder>\drmonkey, beside the standalone
            // copy.
            copySubdirectoriesWithMatchedSuffix(Path.Combine(Locations.SupervisorConfigPath, FAILOVER_DRMONKEY_DATA_PREFFIX), destPath, FAILOVER_DRMONKEY_DATA_SUFFIX);
        }

        /// <summary>
        /// Copies the source tree into a new subfolder of destinationPath named after the source's
        /// last segment. For example, source ...\Metadata\prometheus\config with destination
        /// R\Prometheus\Server becomes R\Prometheus\Server\config. Nothing happens when the source
        /// is missing.
        /// </summary>
        private void copyDirectory(string sourcePath, string destinationPath)
        {
            if (!Directory.Exists(sourcePath))
                return;

            if (!Directory.Exists(destinationPath))
                Directory.CreateDirectory(destinationPath);

            DirectoryScan.CopyDirectoryStructure(sourcePath, Path.Combine(destinationPath, Path.GetFileName(sourcePath)));
        }

        private void copySubdirectoriesWithMatchedSuffix(string sourcePath, string destinationPath, string suffix)
        {
            if (!Directory.Exists(sourcePath))
                return;

            var subdirectories = Directory.GetDirectories(sourcePath);
            foreach (var subdirectory in subdirectories)
            {
                // When sourcePath is absolute, GetDirectories returns absolute paths, so
                // Path.Combine keeps only the subdirectory plus the suffix.
                var foundSubdirectoryPath = Path.Combine(sourcePath, subdirectory, suffix);
                if (!Directory.Exists(foundSubdirectoryPath))
                    continue;

                var destinationSubdirectoryPath = Path.Combine(destinationPath, Path.GetFileName(subdirectory) , suffix);
                // Unlike copyDirectory, no extra level named after the source is added: the
                // contents go straight into <node>\<suffix>.
                Directory.CreateDirectory(destinationSubdirectoryPath);
                DirectoryScan.CopyDirectoryStructure(foundSubdirectoryPath, destinationSubdirectoryPath);
            }
        }
    }
}

/*
 * Writes the archiving settings as XML to config.xml in the home directory. ShallActionBeCalled is
 * always true, so every ConfigUpdater.Save holding this command rewrites the file, and
 * FileMode.Create replaces any previous content.
 */
using System.IO;
using System.Xml.Serialization;
using DRAREREX.Application.LogRotateService;

namespace DRAREREX.Application.LogRotate.UpdateConfig.SaveCommands
{
    public class LogArchivingCfg : SaveCommand
    {
        private readonly string _homeDir;
        private readonly LogRotateCfg _logRotateCfg;

        public LogArchivingCfg(string homeDir, LogRotateCfg logRotateCfg)
        {
            _homeDir = homeDir;
            _logRotateCfg = logRotateCfg;
        }

        public override bool ShallActionBeCalled { get { return true; } }

        protected override void Action()
        {
            using (FileStream fileStream = File.Open(Path.Combine(_homeDir, "config.xml"), FileMode.Create, FileAccess.Write))
            {
                var serializer = new XmlSerializer(typeof(LogRotateCfg));
                serializer.Serialize(fileStream, _logRotateCfg);
            }
        }
    }
}

/*
 * Builds a lookup from each prerequisite's Id to the prerequisite object held in Program. The
 * constructor fills it once, and GetDataById reads it. The two delegates describe an install
 * routine that takes a path and a command line, and an installed-state check that returns an
 * InstallStatus.
 */
using System.Collections.Generic;
using Setup.Prerequisites;

namespace Setup
{
    public class ComponentsInfo
    {
        public delegate Constants.InstallResult InstallingFunc(string path, string cmdLine);
        public delegate Constants.InstallStatus IsInstalledFunc(string exePath);

        private readonly Dictionary<string, IPrerequisite> _componentsInfoMap;

        public ComponentsInfo()
        {
            _componentsInfoMap = new Dictionary<string, IPrerequisite>();
            fillComponentsInfo();
        }

        /// <summary>
        /// Returns null for an unknown id, so callers must check the result. A null id makes
        /// ContainsKey throw ArgumentNullException.
        /// </summary>
        public IPrerequisite GetDataById(string idStr)
        {
            if (_componentsInfoMap.ContainsKey(idStr))
            {
                return _componentsInfoMap[idStr];
            }

            return null;
        }

        /// <summary>
        /// Every listed Program prerequisite must already be constructed, because the constructor
        /// reads them here.
        /// </summary>
        private void fillComponentsInfo()
        {
            addPrerequisite(Program.VcRedist2008X86);
            addPrerequisite(Program.VcRedist2008X64);

            addPrerequisite(Program.VcRedist2013X86);
            addPrerequisite(Program.VcRedist2013X64);

            addPrerequisite(Program.VcRedist2010);
            addPrerequisite(Program.VcRedist2010X64);

            addPrerequisite(Program.VcRedist2017X86);
            addPrerequisite(Program.VcRedist2017X64);

            addPrerequisite(Program.GuardantX86);
            addPrerequisite(Program.GuardantX64);

            addPrerequisite(Program.Postgres);

            addPrerequisite(Program.MsiBaseProduct);

            addPrerequisite(Program.IpDriverPackX86);
            addPrerequisite(Program.IpDriverPackX64);

            addPrerequisite(Program.DetectorPackX86);
            addPrerequisite(Program.DetectorPackX64);

            addPrerequisite(Program.AcrobatReader);

            addPrerequisite(Program.RaftLauncherX86);
            addPrerequisite(Program.RaftLauncherX64);
        }

        private void addPrerequisite(IPrerequisite prerequisite)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so each registered
            // prerequisite needs a distinct Id. A null entry throws NullReferenceException when Id
            // is read.
            _componentsInfoMap.Add(prerequisite.Id, prerequisite);
        }        
    }
}

/*
 * Builds a DataTable of the components setup handles, arranged as a two-level tree. Group rows are
 * at level 0 with ParentID ROOT, and component rows are at level 1 with their group's Id as
 * ParentID. The constructor defines the columns, derives the server flags from the install type,
 * and then fills the REDIST, DRIVERS and BASE groups in that order. Component Ids come from the
 * prerequisite objects in Program, the same Ids ComponentsInfo uses as keys.
 */
using System.Data;
using static Setup.Constants;

namespace Setup
{    
    public class InstallationTable
    {        
        public DataTable InstallationTbl;
        private readonly bool _isRaftServer;
        /// <summary>
        /// The constructor overwrites this before any row is added.
        /// </summary>
        private readonly bool _isServer = true;

        public class RootComponents
        {
            public const string Root = "ROOT";
            public const string Redist = "REDIST";
            public const string Drivers = "DRIVERS";
            public const string Base = "BASE";
        }

        public class TableColumns
        {
            public const string Id = "ID";
            public const string Need = "Need";
            public const string Level = "Level";
            public const string ParentId = "ParentID";
            public const string IsDistributive = "IsDistributive";
            public const string IsToInstall = "IsToInstall";
            public const string IsToInstallIfOldVersion = "IsToInstallIfOldVersion";
            public const string DisplayName = "DisplayName";
        }


        public InstallationTable(InstallType bServer)
        {
            InstallationTbl = new DataTable();
            InstallationTbl.Columns.Add(TableColumns.Id, typeof(string));
            InstallationTbl.Columns.Add(TableColumns.Need, typeof(bool));
            InstallationTbl.Columns.Add(TableColumns.Level, typeof(int));
            InstallationTbl.Columns.Add(TableColumns.ParentId, typeof(string));
            InstallationTbl.Columns.Add(TableColumns.IsDistributive, typeof(bool));
            InstallationTbl.Columns.Add(TableColumns.IsToInstall, typeof(bool));
            InstallationTbl.Columns.Add(TableColumns.IsToInstallIfOldVersion, typeof(bool));
            InstallationTbl.Columns.Add(TableColumns.DisplayName, typeof(string));

            // ServerClient and RaftServer count as server; Client and No do not. With Client, for
            // example, the Program.Postgres row is neither needed nor marked to install.
            _isServer = (bServer == InstallType.ServerClient) || (bServer == InstallType.RaftServer);
            _isRaftServer = bServer == InstallType.RaftServer;
            fillInstallationTable();
        }       

        /// <summary>
        /// The flags are positional, in the order need, isDistributive, isToInstall,
        /// isToInstallIfOldVersion. So addRow(id, 1, parent, "", false) sets only Need to false and
        /// leaves true, true, false for the rest. An empty displayName leaves DisplayName as DBNull
        /// rather than an empty string.
        /// </summary>
        private void addRow(string id, int level, string parentId, string displayName = "", 
            bool need = true, bool isDistributive = true, bool isToInstall = true, bool isToInstallIfOldVersion = false)
        {
            DataRow row = InstallationTbl.NewRow();
            row[TableColumns.Id] = id;
            row[TableColumns.Need] = need;
            row[TableColumns.Level] = level;
            row[TableColumns.ParentId] = parentId;
            row[TableColumns.IsDistributive] = isDistributive;
            row[TableColumns.IsToInstall] = isToInstall;
            row[TableColumns.IsToInstallIfOldVersion] = isToInstallIfOldVersion;
            if (displayName != "")
                row[TableColumns.DisplayName] = displayName;
            InstallationTbl.Rows.Add(row);
        }

        /// <summary>
        /// Builds a reduced tree holding only the BASE group and the base product row.
        /// </summary>
        private void fillClientInstallationTable()
        {
            addRow(RootComponents.Base, 0, RootComponents.Root, "", false, false);
            addRow(Program.MsiBaseProduct.Id, 1, RootComponents.Base,"Zoobla", true, true, true, true);
        }

        private void fillInstallationTable()
        {
            // Group rows have Need and IsDistributive set to false, while IsToInstall keeps its
            // default of true.
            addRow(RootComponents.Redist, 0, RootComponents.Root, "", false, false);
            fillRedist(1, RootComponents.Redist);

            addRow(RootComponents.Drivers, 0, RootComponents.Root, "", false, false);
            fillDrivers(1, RootComponents.Drivers);

            addRow(RootComponents.Base, 0, RootComponents.Root, "", false, false);
            fillBase(1, RootComponents.Base);
        }

        private void fillRedist(int level, string parentId)
        {
            // Only the X64 redistributables appear in this table, although ComponentsInfo also
            // registers the X86 ones.
            addRow(Program.VcRedist2008X64.Id, level, parentId);
            addRow(Program.VcRedist2010X64.Id, level, parentId);
            addRow(Program.VcRedist2013X64.Id, level, parentId);
            addRow(Program.VcRedist2017X64.Id, level, parentId);
            // Need and IsToInstall both follow the server flag.
            addRow(Program.Postgres.Id, level, parentId, "", _isServer, true, _isServer);
            // Not needed, but still distributive and marked to install.
            addRow(Program.AcrobatReader.Id, level, parentId, "", false);
        }

        private void fillBase(int level, string parentId)
        {
            // These rows set IsToInstallIfOldVersion, unlike the redistributables. The driver pack
            // row below is not needed but is still marked to install.
            addRow(Program.DetectorPackX64.Id, level, parentId, "Zoobla Detector Pack ", true, true, true, true);
            addRow(Program.IpDriverPackX64.Id, level, parentId, "Zoobla Drivers Pack", false, true, true, true);
            addRow(Program.MsiBaseProduct.Id, level, parentId, "Zoobla", true, true, true, true);

            // The launcher row is added only for RaftServer. ServerClient gets the Postgres row
            // but no launcher.
            if (_isRaftServer)
            {
                addRow(Program.RaftLauncherX64.Id, level, parentId, "", true, true, true, true);
            }
        }

        private void fillDrivers(int level, string parentId)
        {
            // Both Need and IsToInstall are false, so of the flags only IsDistributive stays true.
            addRow(Program.GuardantX64.Id, level, parentId, "", false, true, false);
        }
    }
}

/*
 * Builds the log-rotation map, listing which services' logs to handle and how. ResetMap clears the
 * map, then adds a GUI entry every time. It adds a server entry and a supervisor entry only when
 * their LogRotateServiceUtils flags are set. Each entry pairs a log item (move and set steps with
 * actions around them) with the log configurators to apply. The two constructor paths are used
 * only by the server entry.
 */
using System.Collections.Generic;
using System.IO;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.LogRotateService
{
  public class MapCreator
  {
    private readonly string _productInstallDir;
    private readonly string _homeDir;

    public MapCreator(string productInstallDir, string homeDir)
    {
      _productInstallDir = productInstallDir;
      _homeDir = homeDir;
    }

    /// <summary>
    /// The map is cleared first, so afterwards it holds only the entries these three steps add
    /// under the current flags.
    /// </summary>
    public void ResetMap(Map map)
    {
      map.Clear();
      updateMapGui(map);
      updateMapNgp(map);
      updateMapSupervisor(map);
    }

    private void updateMapGui(Map map)
    {
      var dotNetConfigurators = new List<Config>();
      // One configurator per listed .NET application. Only the configurator program is the primary
      // settings source. The main and old main programs are fallbacks, unless a name equals the
      // configurator program's name.
      foreach (var application in _dotNetTargetApplications)
        dotNetConfigurators.Add(new Config()
        {
          logConfigurator = new DonNetAppLogConfigurator(application),
          UseAsSettingsSource = application == GlobalConsts.ConfiguratorProgramFileName,
          UseAsSettingsSourceFallback = ((application == GlobalConsts.MainProgramFileName || application == GlobalConsts.OldMainProgramFileName) && application != GlobalConsts.ConfiguratorProgramFileName)
        });
      var guiService = new ServiceCfg()
      {
        DisplayName = "IntellectX Client",
        ProgrammaticName = "gui",
        log = new LogItem()
        {
          move = MoveCmd.NoMovement
        },
        config = dotNetConfigurators.ToArray()
      };
      map.AddService(guiService);
    }

    private void updateMapNgp(Map map)
    {
      if (!LogRotateServiceUtils.IsFollowStandaloneNgp)
      {
        Log.Debug("Skip UpdateMapNgp due to !Utils.IsFollowStandaloneNgp");
        return;
      }

      // The dictionary configurator reads under the install directory passed to the constructor.
      var dictConfigurator = new Config()
      {
        logConfigurator = new InfraDictLocalLogConfigurator(_productInstallDir)
      };
      var infraRegistryConfigurator = new Config()
      {
        logConfigurator = new InfraRegistryLogConfigurator()
      };
      var ngpService = new ServiceCfg()
      {
        DisplayName = "IntellectX Server",
        ProgrammaticName = "ngp",
        log = new LogItem()
        {
          move = new MoveCmd()
          {
            dir = RegistryHelper.GetNgpLogsPath(),
            mask = _logFileMask,
            after = new List<ICmdAction>()
            {
              CmdActionFabric.MakeProcessAfter("\"" + Path.Combine(_homeDir, "ngpsh.exe") + "\" execmgr logrotate"),
              CmdActionFabric.MakeProcessAfter("\"" + Path.Combine(_homeDir, "drmonkey.exe") + "\" logrotate")
            }
          },
          @set = new SetCmd()
          {
            before = new List<ICmdAction>()
            {
              CmdActionFabric.MakeCodeAction("before", () => SimpleServiceController.Ngp.StopAndWait())
            },
            after = new List<ICmdAction>()
            {
              CmdActionFabric.MakeCodeAction("after", () => SimpleServiceController.Ngp.StartAndWait())
            }
          }
        },
        config = new[] { dictConfigurator, infraRegistryConfigurator }
      };

      map.AddService(ngpService);
    }

    private void updateMapSupervisor(Map map)
    {
      if (!LogRotateServiceUtils.IsFollowSupervisor)
      {
        Log.Debug("Skip UpdateMapSupervisor due to !Utils.IsFollowSupervisor");
        return;
      }

      // The supervisor binary folder comes from the registry. The same quoted path is used for
      // both commands.
      var supervisorPath = Path.Combine(RegistryHelper.GetSupervisorBinaryPath(), "svisor.exe");
      var supervisorService = new ServiceCfg()
      {
        DisplayName = "IntellectX RAFT Server",
        ProgrammaticName = "supervisor",
        log = new LogItem()
        {
          move = new MoveCmd()
          {
            dir = RegistryHelper.GetRaftLogPath(),
            mask = _logFileMask,
            before = new List<ICmdAction>()
            {
              CmdActionFabric.MakeProcessBefore("\"" + supervisorPath + "\" --logrotate close")
            },
            after = new List<ICmdAction>()
            {
              CmdActionFabric.MakeProcessAfter("\"" + supervisorPath + "\" --logrotate open")
            }
          }
        }
      };

      map.AddService(supervisorService);
    }

    /// <summary>
    /// One shared mask for files with the "log" extension, used by both moving entries.
    /// </summary>
    private static readonly string _logFileMask = FileFilterHelper.GetFilesMask(new[] { "log" });
    /// <summary>
    /// Two entries are literal file names; the rest come from GlobalConsts.
    /// </summary>
    private static readonly string[] _dotNetTargetApplications = new[] {
      GlobalConsts.ConfiguratorProgramFileName,
      GlobalConsts.MainProgramFileName,
      GlobalConsts.OldMainProgramFileName,
      GlobalConsts.BackupToolFileName,
      GlobalConsts.LicenseToolFileName,
      GlobalConsts.LogRotateFileName,
      "LogRotateUtility.exe",
      GlobalConsts.TrayToolFileName,
      "WatermarkCheck.exe"
    };
  };
}

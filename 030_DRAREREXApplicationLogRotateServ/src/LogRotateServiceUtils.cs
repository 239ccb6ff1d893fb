/*
 * Resolves installation directories, install-type flags and log paths, and holds the per-service
 * configuration map used to gather rolling settings across services. Map keeps services by
 * programmatic name, and its AllModulesRollingSettings property collects every service's rolling
 * settings. The AllModulesRollingSettings class then drops Dummy and empty entries and compares
 * the rest against the first.
 */
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using System;
using System.IO;
using System.Linq;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Application.LogRotateService
{
  /// <summary>
  /// some utility routines
  /// </summary>
  public static class LogRotateServiceUtils
  {
    /// <summary>
    ///  get home dir of the application.
    /// </summary>
    public static string GetHomeDir()
    {
      // Each path starts from the install directory read through RegistryHelper and is completed
      // by ClientApplicationPaths.
      return ClientApplicationPaths.GetConfiguratorBinDir(RegistryHelper.GetValvaRioInstallDir());
    }
    /// <summary>
    /// get root directory of the product installation.
    /// </summary>
    /// <returns></returns>
    public static string GetProductRootDir()
    {
      return ClientApplicationPaths.GetProductRootDir(RegistryHelper.GetValvaRioInstallDir());
    }
    /// <summary>
    ///  get home dir of the cliet application.
    /// </summary>
    public static string GetApplicationHomeDir(string applicationFileName)
    {
      return ClientApplicationPaths.GetApplicationBinDir(RegistryHelper.GetValvaRioInstallDir(), applicationFileName);
    }
    /// <summary>
    /// This and IsFollowSupervisor differ only in the raft flag, so on a server install exactly one
    /// is true, and elsewhere both are false.
    /// </summary>
    public static bool IsFollowStandaloneNgp
    {
      get { return RegistryHelper.GetInstallType().IsServer() && !RegistryHelper.GetRaftFeature(); }
    }
    public static bool IsFollowSupervisor
    {
      get { return RegistryHelper.GetInstallType().IsServer() && RegistryHelper.GetRaftFeature(); }
    }
    /// <summary>
    /// Example: (LocalApplicationData, "Logs") gives
    /// "&lt;LocalApplicationData&gt;\DRAREREX\IntellectX\Logs".
    /// </summary>
    public static string CreateLogsPath(Environment.SpecialFolder main, params string[] additional)
    {
      string[] parts = {
                    Environment.GetFolderPath(main),
                    "DRAREREX", 
                    "IntellectX"
                  };
      return System.IO.Path.Combine(parts.Concat(additional).ToArray());
    }
  }

  #region service settings structure

  public class AllModulesRollingSettings
  {
    private readonly System.Collections.Generic.List<LogRollingSettings> _data;
    public AllModulesRollingSettings(System.Collections.Generic.IEnumerable<LogRollingSettings> enumerable)
    {
      // Dummy, Empty and null entries are removed, so only settings read from real stores take
      // part in comparisons.
      _data =
        enumerable.Where(settings =>
          !LogRollingSettings.IsDummy(settings) && !LogRollingSettings.IsNullOrEmpty(settings)).ToList();
    }

    public LogRollingSettings FirstOrDefault
    {
      // When nothing remains, LogRollingDefaultSetting.Settings serves as the common value.
      get { return _data.FirstOrDefault() ?? LogRollingDefaultSetting.Settings; }
    }

    public LogRollingSettingsEquality IsAllRollingSettingsSame
    {
      get
      {
        // Each entry is compared with the first and the results are ANDed; the first always
        // matches itself. Example: {5,10} and {5,20} give (true, false), and no entries give
        // (true, true).
        var commonSettings = FirstOrDefault;
        return _data.Aggregate(LogRollingSettingsEquality.True,
          (acc, x) => acc & commonSettings.PropetyWiseEquals(x));
      }
    }
  }

  public class Map
  {
    public const string GUI_PROGRAMMATIC_SERVICE_NAME =  "gui";

    /// <summary>
    /// Keyed by ProgrammaticName; AddService throws ArgumentException on a duplicate name, as
    /// Dictionary.Add does.
    /// </summary>
    readonly System.Collections.Generic.Dictionary<string, ServiceCfg> _services
      = new System.Collections.Generic.Dictionary<string, ServiceCfg>();

    public bool IsNoOneLogMovement
    {
      // True when no service has IsNoMovement false, which includes an empty map.
      get { return !_services.Values.Select(serviceCfg=>serviceCfg.log.move.IsNoMovement).Contains(false); }
    }

    public void AddService(ServiceCfg serviceCfg)
    {
      _services.Add(serviceCfg.ProgrammaticName, serviceCfg);
    }

    public bool TryGetService(string programmaticName, out ServiceCfg serviceCfg)
    {
      return _services.TryGetValue(programmaticName, out serviceCfg);
    }

    public void Clear()
    {
      _services.Clear();
    }

    public ServiceCfg[] Services
    {
      // Returns a new array each time, so services added or cleared later do not appear in an
      // array already taken.
      get { return _services.Values.ToArray(); }
    }

    public AllModulesRollingSettings AllModulesRollingSettings
    {
      get
      {
        // Settings are read afresh on each access; the deferred query runs when the
        // AllModulesRollingSettings constructor calls ToList.
        var all = _services.Values.SelectMany(
          serviceCfg =>
            SettingsSourceReader.ReadRollingSettingsForService(serviceCfg.config));
        return new AllModulesRollingSettings(all);
      }
    }
  }
  #endregion
}

/*
 * Supplies fixed application settings for the license tool through IApplicationEnvironment.
 * Program registers one instance in the service locator at startup so that shared framework code
 * can read them. Nearly every member returns a constant. The monitor flags are plain settable
 * properties, and the start screen is looked up on each read.
 */
namespace DRAREREX.Application.LicenseTool
{
  using DRAREREX.Framework.Utility.Contracts;
  using DRAREREX.Framework.Utility.DependencyInjector;
  using DRAREREX.Framework.Utility.SystemMonitor;
  using DRAREREX.Framework.UI.Contracts.Controllers;

  /// <summary>
  /// License tool applicatoin environment
  /// </summary>
  public class LicenseToolEnvironment : IApplicationEnvironment
  {
    #region IApplicationEnvironment Members

    /// <summary>
    /// IApplicationEnvironment.ConnectionCmdOptions
    /// </summary>
    public IConnectionCmdOptions ConnectionCmdOptions
    {
      // No connection command options are supplied; callers get null.
      get { return null; }
    }

    /// <summary>
    /// IApplicationEnvironment.ApplicationName
    /// </summary>
    public string ApplicationName
    {
      get { return "IntellectX"; }
    }

    public string ApplicationSuffix
    {
      get { return string.Empty; }
    }

    /// <summary>
    /// IApplicationEnvironment.IsTrayIconSupported
    /// </summary>
    public bool IsTrayIconSupported
    {
      get { return true; }
    }

    /// <summary>
    /// IApplicationEnvironment.IsStartedWithMonitorParameter
    /// </summary>
    public bool IsStartedWithMonitorParameter { get; set; }

    public int StartMonitorIndex { get; set; }

    /// <summary>
    /// IApplicationEnvironment.StartApplicationScreen
    /// </summary>
    public ScreenEx StartApplicationScreen
    {
      // Resolves ISystemMonitorController on every read and returns its primary monitor, so a
      // controller must be registered in the service locator before this is first read; the
      // monitor is not cached.
      get { return ServiceLocator.GetInstance<ISystemMonitorController>().GetPrimaryMonitor(); }
    }

    /// <summary>
    /// IApplicationEnvironment.IsHardwareAcceleration
    /// </summary>
    public bool IsHardwareAcceleration
    {
      get { return true; }
    }

    /// <summary>
    /// IApplicationEnvironment.AnimationTimerInterval
    /// </summary>
    public int AnimationTimerInterval
    {
      get { return 0; }
    }

    /// <summary>
    /// IApplicationEnvironment.InitializeEnvironment()
    /// </summary>
    public bool InitializeEnvironment()
    {
      // The tool needs no environment setup, so initialization reports success unconditionally.
      return true;
    }

    /// <summary>
    /// IApplicationEnvironment.IsExternalSetup
    /// </summary>
    public bool IsExternalSetup
    {
      get { return false; }
    }

    /// <summary>
    /// IApplicationEnvironment.IsTestMode
    /// </summary>
    public bool IsTestMode
    {
      get { return false; }
    }

    /// <summary>
    /// IApplicationEnvironment.CultureName
    /// </summary>
    public string CultureName
    {
      // Null culture name: no culture override is supplied here.
      get { return null; }
    }

    public int OpenGLMaxTextureSize
    {
      get { return 0; }
    }

    /// <summary>
    /// Get-only auto-property that nothing here assigns, so it always reads 0.
    /// </summary>
    public int RestApiPort { get; }

    #endregion
  }
}

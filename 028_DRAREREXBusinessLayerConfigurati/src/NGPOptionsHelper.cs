/*
 * Passes the hardware-decoding choice from the stored UI options to the native MMClient library.
 * UpdateNGPOptions reads the options through GetUIOptions. enableHWDecoding clears the flag when
 * the application runs in safe mode, then calls the native function.
 */
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System.Runtime.InteropServices;

namespace DRAREREX.BusinessLayer.Configuration
{
  public static class NGPOptionsHelper
  {
    [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void Monitor_Enable_HWDecoding(bool enable);

    public static void UpdateNGPOptions()
    {
      var optionsToUpdate = DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>().GetUIOptions();

      enableHWDecoding(optionsToUpdate.EnableHWDecoding);
    }

    private static void enableHWDecoding(bool enable)
    {
      var applicationEnvironemt = DependencyInjector.ServiceLocator.GetInstance<Framework.Utility.Contracts.IApplicationEnvironment>();
      // Safe mode overrides the option: an enabled option with SafeMode set reaches the native
      // call as false.
      enable &= !applicationEnvironemt.ConnectionCmdOptions.SafeMode;

      Monitor_Enable_HWDecoding(enable);
    }
  }
}

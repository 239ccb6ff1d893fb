/*
 * A license-key saving state for an activation request. When the user picks a destination, the
 * temporary file at the page's key path is copied there, replacing any existing file, and Next
 * returns to the mode choice page.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

using DRAREREX.Application.LicenseTool.Factory;
using DRAREREX.Application.LicenseTool.Pages;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Wizard.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Application.LicenseTool.Contracts;

namespace DRAREREX.Application.LicenseTool.States
{
  internal class ActivationRequestSaveState : LicenseKeySavingState
  {
    public ActivationRequestSaveState(LicenseKeySavingPage page, IState previousState, ILicenseBusinessLayerProvider businessLayerFacade, StatesFactory statesFactory) :
      base(page, previousState, businessLayerFacade, statesFactory)
    { }

    protected override void OnSavePath(object sender, DataEventArgs<string> e)
    {
      try
      {
        // File.Copy without overwrite throws if the target exists, so an existing file is deleted
        // first.
        if (File.Exists(e.Data))
          File.Delete(e.Data);

        File.Copy(TypedPage.KeyPath, e.Data);
      }
      catch (UnauthorizedAccessException ex)
      {
        Log.Error(ex, "OnSavePath - An error occurred in attempt to cope file from temp folder(" + TypedPage.KeyPath 
          + ") to destination (" + e.Data + ")");
        ExtendedMessageBox.ShowError(TypedPage, StringResources.FileBrowser_FileSelectionError);
      }
      catch(Exception ex)
      {
        Log.Error(ex, "OnSavePath - An error occurred in attempt to cope file from temp folder(" + TypedPage.KeyPath
         + ") to destination (" + e.Data + ")");
      }
    }

    public override async ValueTask<IState> GetNextStateAsync()
    {
      return StatesFactory.GetChooseLicenseUtilityModeState();
    }
  }
}

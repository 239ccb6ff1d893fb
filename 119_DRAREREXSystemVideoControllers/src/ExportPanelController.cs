/*
 * Drives the export progress panel. It turns export-to-file requests into export process adapters
 * through the processor from the service locator, registers them with the base controller, and
 * relays their progress to the panel. Progress goes through a subject that is sampled every 250 ms
 * and observed on the main thread, so a burst of adapter updates gives at most one panel refresh
 * per window. The panel's cancel and open-folder events act on the current adapter. When an
 * adapter completes, its first file may be shown in a print preview and, for JPEG, copied to the
 * clipboard.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.Export;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Export;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers;
using DRAREREX.System.Video.Contracts.Export;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.System.Video.OpenGL.Export;

namespace DRAREREX.System.Video.Controllers
{
  public class ExportPanelController : ArchiveActionPanelController<IExportPanel>, IExportPanelController
  {
    private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ExportPanelController>();
    /// <summary>
    /// Holds the panel event unsubscriptions, the sampled subscription and the subject, so Dispose
    /// releases all of them in one call.
    /// </summary>
    private readonly CompositeDisposable _cleanup = new CompositeDisposable();
    /// <summary>
    /// Receives each export adapter passed to SetPanelInfo; the constructor throttles it before the
    /// values reach onExportProcessUpdate.
    /// </summary>
    private readonly Subject<IExportProcessAdapter> _onExportProcessUpdate;

    public ExportPanelController(IExportPanel exportPanel)
      : base(exportPanel)
    {
      ActionProcessor = ServiceLocator.GetInstance<ExportToFileProcessor>();
      SubscribeToBaseEvents();
      ActionPanel.CancelExportRequest += exportPanel_CancelExportRequest;
      ActionPanel.OpenFolderRequest += exportPanel_OpenFolderRequest;
      // Removing the handlers on dispose stops the panel from calling back into a disposed
      // controller.
      _cleanup.Add(Disposable.Create(() =>
                                     {
                                       ActionPanel.CancelExportRequest -= exportPanel_CancelExportRequest;
                                       ActionPanel.OpenFolderRequest -= exportPanel_OpenFolderRequest;
                                     }));

      _onExportProcessUpdate = new Subject<IExportProcessAdapter>();
      // Sample forwards only the latest adapter seen in each 250 ms window and drops earlier ones.
      // ObserveOnMain moves the delivery to the UI thread, which onExportProcessUpdate needs
      // because it sets panel properties.
      _cleanup.Add(
                   _onExportProcessUpdate
                     .Sample(TimeSpan.FromMilliseconds(250))
                     .ObserveOnMain()
                     .Subscribe(onExportProcessUpdate));

      // The subject is disposed with the rest so no later OnNext reaches a released subscription.
      _cleanup.Add(_onExportProcessUpdate);
    }

    public override void Dispose()
    {
      _cleanup.Dispose();
      base.Dispose();
    }

    /// <summary>
    /// Adapters that are not export adapters are skipped, so the sequence yields one request per
    /// export adapter.
    /// </summary>
    public IEnumerable<IExportToFileRequest> Requests => Adapters.OfType<IExportProcessAdapter>().Select(ad => ad.ActionRequest);

    /// <summary>
    /// With allInOne set, all requests go into a single adapter; otherwise each request gets its
    /// own adapter. If the processor returns null, the method returns at once without setting the
    /// current adapter or opening the panel. Adapters already added stay registered: with three
    /// separate requests and a null for the second, only the first is added and the panel stays
    /// closed.
    /// </summary>
    public async Task AddRequestAsync(IEnumerable<IExportToFileRequest> requests, bool allInOne)
    {
      IExportProcessAdapter exportProcessAdapter = null;
      if (allInOne)
      {
        // The request sequence is materialized once and passed as the params array of
        // createExportAdapterAsync.
        var actionRequests = requests.ToArray();
        exportProcessAdapter = await createExportAdapterAsync(actionRequests);
        if (exportProcessAdapter == null)
          return;

        AddAdapter(exportProcessAdapter);
      }
      else
      {
        foreach (var actionRequest in requests)
        {
          exportProcessAdapter = await createExportAdapterAsync(actionRequest);
          if (exportProcessAdapter == null)
            return;

          AddAdapter(exportProcessAdapter);
        }
      }
      
      // In the per-request branch the last adapter created becomes current and is the one shown on
      // the panel.
      CurrentAdapter = exportProcessAdapter;
      SetPanelInfo(CurrentAdapter);
      TryOpenPanel();
    }

    /// <summary>
    /// Only sets each export adapter's Canceled flag; it does not close messages or wait for the
    /// exports to stop.
    /// </summary>
    public void CancelAllExports()
    {
      Adapters
        .OfType<IExportProcessAdapter>()
        .ForEach(adapter => adapter.Canceled = true);
    }

    /// <summary>
    /// Any other adapter type is ignored, so the panel only shows export progress.
    /// </summary>
    protected override void SetPanelInfo(IArchiveActionProcessAdapter adapter)
    {
            if (adapter is IExportProcessAdapter exportAdapter)
            {
              _onExportProcessUpdate.OnNext(exportAdapter);
            }
    }

    /// <summary>
    /// Averages progress over all registered adapters, returning 0 when there are none so the
    /// division is never by zero. A protected export counts the mean of its action and protection
    /// percentages. For two adapters, one at 80 and one with action 100 and protection 40, the
    /// second counts (100+40)/2 = 70 and the result is (80+70)/2 = 75. Integer division truncates,
    /// and adapters of another type add nothing to the total but still count in the divisor.
    /// </summary>
    protected override int GetTotalPercentage()
    {
      if (Adapters.Count == 0)
        return 0;

      var total = 0;
      foreach (var exportAdapter in Adapters.OfType<IExportProcessAdapter>())
      {
        var actionPercent = exportAdapter.ActionPercent;
        if (exportAdapter.IsNeedToProtect)
        {
          actionPercent += exportAdapter.ProtectPercent;
          actionPercent = actionPercent / 2;
        }

        total += actionPercent;
      }

      return total / Adapters.Count;
    }

    /// <summary>
    /// Shows the current export's file in the platform file manager. A failure is logged and not
    /// rethrown, so a bad path cannot break the UI event.
    /// </summary>
    private void exportPanel_OpenFolderRequest(object sender, EventArgs e)
    {
      if (CurrentAdapter is IExportProcessAdapter adapter)
      {
        try
        {
          PortabilityUtils.FileManager.ShowInDirectory(adapter.FullFilePath);
        }
        catch (Exception ex)
        {
          Log.Error(ex, "The exception was thrown when opening a file.");
        }
      }
      else
      {
        Log.Error("OpenFolderRequest: current adapter is null.");
      }
    }

    /// <summary>
    /// The message is closed even when the current adapter is not an export adapter.
    /// </summary>
    private void exportPanel_CancelExportRequest(object sender, EventArgs e)
    {
      if (CurrentAdapter is IExportProcessAdapter adapter)
      {
        adapter.Canceled = true;
      }

      CloseMessage();
    }

    /// <summary>
    /// The notification manager is resolved lazily on the first error. The localized prefix and the
    /// processor message are joined with a space before that adapter's message is closed.
    /// </summary>
    protected override void OnError(IArchiveActionProcessAdapter adapter, string message)
    {
      if (NotificationPanelManager == null)
        NotificationPanelManager = ServiceLocator.GetInstance<INotificationPanelManager>();

      NotificationPanelManager.AddMessage(Framework.UI.LocalizableResources.StringResources.ExportToFileProcessor_ErrorMessage + " " + message, true);
      CloseMessage(adapter);
    }

    /// <summary>
    /// Completes the current export instead of cancelling it.
    /// </summary>
    protected override void OnStopActionRequest()
    {
      if (CurrentAdapter is IExportProcessAdapter adapter)
      {
        adapter.Complete();
      }
    }

        protected override void OnCompleted()
        {
          UpdateCurrentAdapter();
        }

        /// <summary>
        /// Picks one of four texts: snapshot-saving or export wording, each in a progress or
        /// completed form, always followed by ": " and the full file path.
        /// </summary>
        private string getExportInfo(IExportProcessAdapter adapter)
        {
          if (adapter.IsLocalExport)
          {
            if (!adapter.IsActionFinish)
              return Framework.UI.LocalizableResources.StringResources.ExportPanel_SaveObjectSnapshotProgress + ": " + adapter.FullFilePath;
            return Framework.UI.LocalizableResources.StringResources.ExportPanel_SaveObjectSnapshotCompleted + ": " + adapter.FullFilePath;
          }

          if (!adapter.IsActionFinish)
            return Framework.UI.LocalizableResources.StringResources.ExportPanel_ExportProgress + ": " + adapter.FullFilePath;
          return Framework.UI.LocalizableResources.StringResources.ExportPanel_ExportCompleted + ": " + adapter.FullFilePath;
        }

        /// <summary>
        /// Runs on the main thread through the sampled subscription. It copies adapter state to the
        /// panel, with Remaining taken from the protection stage.
        /// </summary>
        private void onExportProcessUpdate(IExportProcessAdapter exportAdapter)
        {
          ActionPanel.Info = getExportInfo(exportAdapter);
          ActionPanel.IsActionFinish = exportAdapter.IsActionFinish;
          ActionPanel.Elapsed = exportAdapter.ActionElapsed;
          ActionPanel.IsVideoFragment = exportAdapter.IsVideoFragment;
          ActionPanel.IsProtectInProgress = exportAdapter.ProtectionIsStarted;
          ActionPanel.Remaining = exportAdapter.ProtectRemaining;

          SetCountMessagesInfo();
        }

        /// <summary>
        /// The processor result is cast explicitly, so a non-null adapter of another type throws
        /// here. Completed is only hooked for a non-null adapter, and null is passed on so the
        /// caller can stop.
        /// </summary>
        private async Task<IExportProcessAdapter> createExportAdapterAsync(params IArchiveActionRequest[] requests)
        {
          IExportProcessAdapter exportAdapter = (IExportProcessAdapter) await ActionProcessor.CreateAdapterAsync(requests.ToArray());
          if (exportAdapter != null)
          {
            exportAdapter.Completed += exportAdapter_Completed;
          }
          return exportAdapter;
        }

        /// <summary>
        /// The work is marshalled to the UI thread because it shows a dialog and uses the
        /// clipboard. The handler detaches itself first, so it runs once per adapter. Only the
        /// first file is used, and adapters without files stop there.
        /// </summary>
        private void exportAdapter_Completed(object sender, EventArgs e)
        {
          CallHelper.AsyncMarshalToUiIfRequired(() =>
                                                {
                                                  if (!(sender is IExportProcessAdapter adapter))
                                                    return;

                                                  adapter.Completed -= exportAdapter_Completed;

                                                  if (adapter.Files.IsNullOrEmpty())
                                                    return;

                                                  var fileUrl = adapter.Files[0].Path;

                                                  if (adapter.ActionRequest.IsPrintNeeded)
                                                  {
                                                    var printDialog = new ExportPrintPreview { Url = fileUrl };
                                                    // The panel message is closed before the modal
                                                    // preview blocks this thread.
                                                    CloseMessage(adapter);
                                                    printDialog.ShowDialog();
                                                  }

                                                  //Copy JPEG to clipboard
                                                  if (adapter.ActionRequest.FileFormat != EOutputFormat.Jpeg || !File.Exists(fileUrl))
                                                    return;

                                                  // Clipboard failures are logged and swallowed, so an
                                                  // unreadable file or a busy clipboard cannot break
                                                  // completion handling.
                                                  try
                                                  {
                                                    var file = new FileInfo(fileUrl);
                                                    using (var s = file.OpenRead())
                                                    using (var ms = s.ReadIntoMemory())
                                                    {
                                                      // The image is built from an in-memory copy of the
                                                      // file, with embedded color management and image
                                                      // validation both turned off.
                                                      Clipboard.SetImage(Image.FromStream(ms, false, false));
                                                    }
                                                  }
                                                  catch (Exception ex)
                                                  {
                                                    Log.Error(ex, "Clipboard.SetImage");
                                                  }
                                                });
        }
  }
}

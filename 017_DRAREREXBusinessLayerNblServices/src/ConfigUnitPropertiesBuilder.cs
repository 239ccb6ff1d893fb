/*
 * Loads a unit's configuration properties from the configuration service and sets them on the unit
 * descriptor. AcquireProperties queues each request as a BuilderTask on a BehaviorSubject. The
 * constructor's subscription runs queued tasks one at a time, in arrival order, each inside the
 * progress tracker. Each new request disposes the current one, so an older task either skips its
 * work or drops its result.
 */
using System;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Config;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace DRAREREX.BusinessLayer.NblServices
{
  public class ConfigUnitPropertiesBuilder : IConfigUnitPropertiesBuilder, IObjectDescriptorExtender
  {
    private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ConfigUnitPropertiesBuilder>();

    private readonly IRootContainer _root;
    private readonly IProgressTracker _progressTracker;
    private readonly BehaviorSubject<BuilderTask> _currentTask = new BehaviorSubject<BuilderTask>(null);

    public ConfigUnitPropertiesBuilder(IRootContainer root, IProgressTracker progressTracker)
    {
      _root = root;
      _progressTracker = progressTracker;

      // FromAsync calls Run only when Concat subscribes, and Concat subscribes only after the
      // previous Run finishes. The initial null value is filtered out.
      _currentTask
        .Where(v => v != null)
        .Select(task => Observable.FromAsync(task.Run))
        .Concat()
        .Subscribe();
    }

    public void AcquireProperties(IUnitTypeDescriptor unit, CancellationToken token)
    {
      _currentTask.Value?.Dispose();
      _currentTask.OnNext(new BuilderTask(_progressTracker, unit, token, AcquirePropertiesAsync));
    }

    public async Task AcquirePropertiesAsync(IUnitTypeDescriptor unit, CancellationToken token)
    {
      try
      {
        var units = await _root.ConfigurationService
          .ListUnitsAsync(unit.Uid, EUnitDisplayMode.Full)
          .ConfigureAwait(false);
        // A cancelled token or an empty unit list leaves the unit's properties untouched;
        // cancellation is checked only after the listing returns.
        if (token.IsCancellationRequested || !units.Any())
        {
          return;
        }

        unit.SetProperties(units.SelectMany(configUnit => configUnit.Properties).ToList());
      }
      catch (Exception ex)
      {
        // A Cancelled RPC status is swallowed without logging; every other error is logged, and
        // none is rethrown.
        if (!(ex is RpcException rpc && rpc.StatusCode == StatusCode.Cancelled))
        {
          Log.Error(ex, $"Getting parameters of unit '{unit.Uid}' failed.");
        }
      }
    }

    private class BuilderTask : IDisposable
    {
      private readonly IProgressTracker _progressTracker;
      private readonly CompositeDisposable _cleanup;
      private readonly CancellationDisposable _requestToken;
      private readonly IUnitTypeDescriptor _unit;
      private readonly Func<IUnitTypeDescriptor, CancellationToken, Task> _acquirePropertiesAsync;

      public BuilderTask(
        IProgressTracker progressTracker,
        IUnitTypeDescriptor unit,
        CancellationToken unitToken,
        Func<IUnitTypeDescriptor, CancellationToken, Task> acquirePropertiesAsync)
      {
        _progressTracker = progressTracker;
        _unit = unit;
        _acquirePropertiesAsync = acquirePropertiesAsync;
        _requestToken = new CancellationDisposable();
        _cleanup = new CompositeDisposable(_requestToken);
        // Cancelling the caller's token disposes the task, which also cancels _requestToken. If
        // the token is already cancelled, the callback runs at once and the registration is
        // disposed as it is added, so the task starts out disposed.
        _cleanup.Add(unitToken.Register(() => _cleanup.Dispose()));
      }

      public void Dispose()
      {
        _cleanup.Dispose();
      }

      public Task Run()
      {
        return _progressTracker.Run(async () =>
        {
          // A task disposed while it waits in the queue returns without calling the service.
          if (_cleanup.IsDisposed)
          {
            return;
          }
          await _acquirePropertiesAsync(_unit, _requestToken.Token).ConfigureAwait(false);
        });
      }
    }
  }
}

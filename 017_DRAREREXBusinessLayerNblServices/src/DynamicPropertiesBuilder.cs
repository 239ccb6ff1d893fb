/*
 * Fetches dynamic properties for units from the root's DynamicParametersService, one unit at a
 * time, retrying with back-off. AcquireDynamicProperties filters units against the selected
 * element, disposes the previous BuilderTask and pushes a new one into a BehaviorSubject. The
 * constructor's Concat pipeline runs each task's Run to completion before starting the next. A
 * BuilderTask loops over requests until success, disposal or ten failed attempts. Between attempts
 * it waits on a delay token that RetryIfFailed can cancel to retry at once.
 */
namespace DRAREREX.BusinessLayer.NblServices
{
  using global::System;
  using global::System.Collections.Generic;
  using global::System.Reactive.Disposables;
  using global::System.Reactive.Linq;
  using global::System.Reactive.Subjects;
  using global::System.Threading;
  using global::System.Threading.Tasks;
  using DRAREREX.BusinessLayer.Contracts;
  using DRAREREX.BusinessLayer.Contracts.Configuration;
  using DRAREREX.BusinessLayer.Contracts.Configurator;
  using DRAREREX.Framework.BaseUtils.Logging;
  using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
  using DRAREREX.Framework.Utility;

  public class DynamicPropertiesBuilder : IDynamicPropertiesBuilder, IObjectDescriptorExtender
  {
    private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<DynamicPropertiesBuilder>();
    private const int MAX_ATTEMPT_COUNT = 10;
    private const int ATTEMPT_DELAY_STEP_MS = 1000;
    private const int REQUEST_ATTEMPT_DELAY_STEP_MS = 500;
    private static readonly Random _random = new Random();
    private readonly BehaviorSubject<BuilderTask> _currentTask = new BehaviorSubject<BuilderTask>(null);
    private readonly IRootContainer _root;

    public DynamicPropertiesBuilder(IRootContainer root)
    {
      _root = root;

      // Concat subscribes to the next Run only after the previous one finishes, so tasks never
      // overlap; a disposed predecessor ends quickly because its loop checks _cleanup.IsDisposed.
      _currentTask
        .Where(v => v != null)
        .Select(task => Observable.FromAsync(task.Run))
        .Concat()
        .Subscribe();
    }

    public void RetryIfFailed()
    {
      _currentTask.Value?.RetryIfFailed();
    }

    public void AcquireDynamicProperties(IUnitTypeDescriptor unit, CancellationToken token)
    {
      if (!ShouldAcquireDynamicProperties(unit))
        return;

      // Disposing the current task cancels its pending request and delay, so its Run exits and the
      // queued task can start.
      _currentTask.Value?.Dispose();
      _currentTask.OnNext(new BuilderTask(_root, unit, token));
    }

    private bool ShouldAcquireDynamicProperties(IUnitTypeDescriptor unit)
    {
      var selectedId = _root.DynamicParametersService?.SelectedElementUid;

      // A missing service or no selection yields null here, which accepts every unit.
      if (selectedId.IsNullOrEmpty() || unit.Uid == selectedId)
        return true;

      if (unit.Type.In(UnitType.VideoChannel, UnitType.VideoStreaming, UnitType.VisualElement))
      {
        // Parent is a nullable value, so the walk ends at the first unit without a parent; any
        // selected ancestor accepts the unit.
        for (var parent = unit.Parent; parent.HasValue; parent = parent.Value.Parent)
        {
          if (parent.Value.Uid == selectedId)
            return true;
        }
      }

      return false;
    }

    #region Nested type: BuilderTask

    private class BuilderTask : IDisposable
    {
      private readonly IRootContainer _root;
      private readonly CompositeDisposable _cleanup;
      private readonly CancellationDisposable _requestToken;
      private readonly IUnitTypeDescriptor _unit;
      private CancellationDisposable _delayToken;
      private Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus _status;

      public BuilderTask(IRootContainer root, IUnitTypeDescriptor unit, CancellationToken unitToken)
      {
        _root = root;
        _unit = unit;
        _requestToken = new CancellationDisposable();
        _delayToken = new CancellationDisposable();
        // The lambda reads the field when it runs, so disposal reaches whichever delay token Run
        // created last, not only this first one.
        _cleanup = new CompositeDisposable(_requestToken, Disposable.Create(() => _delayToken.Dispose()));
        // If unitToken is already cancelled, Register calls back at once, so the task starts
        // disposed and Run only brackets Begin/End without making a request.
        _cleanup.Add(unitToken.Register(() => _cleanup.Dispose()));
      }

      public void Dispose()
      {
        _cleanup.Dispose();
      }

      public void RetryIfFailed()
      {
        // A manual retry only applies after an error and when the current delay has not already
        // been cut short; it works by cancelling the current back-off delay.
        if (_status != Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus.Error || _delayToken.IsDisposed)
          return;

        _delayToken.Dispose();
      }

      public async Task Run()
      {
        var errorMessage = $"Getting dynamic parameters of unit '{_unit.Uid}' failed.";
        var attempt = 1;

        _unit.BeginAcquiringDynamicProperties();
        try
        {
          while (attempt <= MAX_ATTEMPT_COUNT && !_cleanup.IsDisposed)
          {
            try
            {
              _status = await acquireDynamicPropertiesAsync().ConfigureAwait(false);
              // A cancelled request returns the initial Success status, so cancellation also ends
              // the loop here without retrying.
              if (_status == Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus.Success || _cleanup.IsDisposed)
                return;

              var delay = REQUEST_ATTEMPT_DELAY_STEP_MS;

              if (_status == Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus.Error)
              {
                // The error back-off grows with the attempt number and is randomised within a
                // doubling range; for attempt 3 the exclusive upper bound gives 3000 to 5999 ms.
                delay = _random.Next(ATTEMPT_DELAY_STEP_MS * attempt, ATTEMPT_DELAY_STEP_MS * attempt * 2);
                Log.Trace($"{errorMessage} A next attempt ({attempt} of {MAX_ATTEMPT_COUNT}) will be made in {delay} ms.");
              }

              _delayToken = new CancellationDisposable();
              var token = _delayToken.Token;

              try
              {
                await Task.Delay(delay, token).ConfigureAwait(false);
                // After a Retry status the count restarts at 1, so Retry answers never use up the
                // ten attempts; other non-success statuses count as one attempt.
                if (_status == Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus.Retry)
                {
                  attempt = 1;
                }
                else
                {
                  attempt++;
                }
              }
              catch (TaskCanceledException)
              {
                // A cancelled delay, from RetryIfFailed or from disposal, restarts the count; on
                // disposal the loop condition then stops the loop.
                attempt = 1;
              }
            }
            catch (Exception ex)
            {
              _status = Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus.Error;
              Log.Error(ex, errorMessage);
            }
          }
        }
        finally
        {
          _unit.EndAcquiringDynamicProperties();
        }
      }

      private async Task<Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus> acquireDynamicPropertiesAsync()
      {
        var status = Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus.Success;
        IList<Norvivio.Bl.Config.PropertyDescriptor> properties = null;
        try
        {
          var result = await _root.DynamicParametersService
            .AcquireDynamicParametersAsync(_unit.Uid, _requestToken.Token)
            .ConfigureAwait(false);

          status = result.Item1;
          properties = result.Item2;
        }
        catch (TaskCanceledException)
        {
          return status;
        }
        catch (Exception ex)
        {
          Log.Error(ex, nameof(acquireDynamicPropertiesAsync));
          status = Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus.Error;
        }

        if (status == Norvivio.Bl.Config.AcquireDynamicParametersResponse.Types.EStatus.Success && properties != null)
        {
          // Properties are applied through CallHelper.AsyncInvoke rather than inline on this
          // continuation.
          CallHelper.AsyncInvoke(() => _unit.SetDynamicProperties(properties));
        }

        return status;
      }
    }

    #endregion
  }
}

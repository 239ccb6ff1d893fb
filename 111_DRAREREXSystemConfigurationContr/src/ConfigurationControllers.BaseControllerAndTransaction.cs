namespace DRAREREX.System.Configuration.Controllers
{
   using global::System;
   using global::System.Linq;
   using global::System.Reactive.Disposables;
   using global::System.Threading.Tasks;
   using DRAREREX.BusinessLayer.Configuration;
   using DRAREREX.BusinessLayer.Contracts;
   using DRAREREX.Framework.BaseUtils;
   using DRAREREX.Framework.BaseUtils.Logging;
   using DRAREREX.Framework.Contracts;
   using DRAREREX.Framework.UI.Component;
   using DRAREREX.Framework.Utility;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;

   /// <summary>
   /// Base for controllers bound to one configuration dialog view; it tracks whether the controller
   /// is started and exposes its own progress state.
   /// </summary>
   public abstract class BaseController<T> : IController
      where T : class, IConfigurationDialog
   {
      protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

      /// <summary>
      /// Each controller has its own tracker, so InProgress reflects only this controller's work
      /// and not the shared tracker given to the factory.
      /// </summary>
      private readonly ProgressTracker _progressTracker = new();

      protected BaseController(T view)
      {
         View = view.ArgumentNotNull(nameof(view));
         IsStarted = false;
      }

      protected T View { get; private set; }

      public bool IsStarted { get; private set; }

      public event DataEventHandler<string> ConnectionToHostLost;

      public IObservable<bool> InProgress => _progressTracker;

      public void DoProgress(bool start)
      {
         if (start)
         {
            _progressTracker.Start();
         }
         else
         {
            _progressTracker.Stop();
         }
      }

      public virtual void Suspend()
      {
      }

      public virtual void Resume()
      {
      }

      public virtual void Bind()
      {
      }

      /// <summary>
      /// Starting twice is logged and ignored, while stopping twice throws, so callers must pair
      /// each Stop with an earlier Start.
      /// </summary>
      public virtual void Start()
      {
         if (IsStarted)
         {
            Log.Error("Attempt to start controller that is already started.");
            return;
         }
         IsStarted = true;
      }

      /// <summary>
      /// Throws InvalidOperationException when the controller is not started; the flag is cleared
      /// only after that check.
      /// </summary>
      public virtual void Stop()
      {
         if (!IsStarted)
         {
            Framework.BaseUtils.Guard.ThrowException<InvalidOperationException>("Attempt to stop controller that is already stopped.");
         }
         IsStarted = false;
      }
   }

   /// <summary>
   /// Opens one save transaction per business layer root, so settings that span several server
   /// domains are saved together.
   /// </summary>
   public sealed class MultiDomainConfigurationTransaction : IDisposable
   {
      private SaveConfigurationTransaction[] _domainTransactions;
      private IDisposable _cleanup;

      public MultiDomainConfigurationTransaction(IBusinessLayerProvider businessLayerProvider, bool addFirst = false)
      {
         // ToArray creates every domain transaction at once, in root order; with no roots, Commit
         // has nothing to wait on.
         _domainTransactions = businessLayerProvider.RootCollection.Roots
            .Select(root => new SaveConfigurationTransaction(root, addFirst))
            .ToArray();
         // The cleanup is wrapped in Disposable.Create, and _cleanup is cleared in Dispose, so the
         // domain transactions are disposed at most once.
         _cleanup = Disposable.Create(() => {
            _domainTransactions?.ForEach(tr => tr.Dispose());
            _domainTransactions = null;
         });
      }

      public void Dispose()
      {
         _cleanup?.Dispose();
         _cleanup = null;
      }

      /// <summary>
      /// Commits all domains at the same time and completes when every commit finishes; the task
      /// fails if any one of them fails.
      /// </summary>
      public Task Commit()
      {
         // After Dispose the array is null, so this returns an already completed task and commits
         // nothing.
         return _domainTransactions?.Select(tr => tr.Commit()) is { } commitTasks
            ? Task.WhenAll(commitTasks)
            : Task.CompletedTask;
      }
   }
}

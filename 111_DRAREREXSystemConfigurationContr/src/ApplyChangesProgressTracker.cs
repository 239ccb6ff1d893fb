namespace DRAREREX.System.Configuration.Controllers
{
   using global::System;
   using global::System.Reactive.Linq;
   using global::System.Reactive.Subjects;
   using global::System.Threading;
   using DRAREREX.Framework.BaseUtils;
   using DRAREREX.Framework.BaseUtils.Logging;
   using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
   using DRAREREX.Framework.Utility;

   /// <summary>
   /// Tracker of the changes in the Configuration Panel.
   /// </summary>
   public class ApplyChangesProgressTracker : IApplyChangesProgressTracker
   {
      /// <summary>
      /// The percentage scale; progress is reported in the range 0 to 100.
      /// </summary>
      private const int FULL_PERCENTS = 100;

      private readonly int _totalCountOfCountOfApplies;
      private int _currentCountOfChanges;
      private readonly Subject<int> _progressValue = new();

      /// <summary>
      /// ctor.
      /// </summary>
      /// <param name="totalCountOfApplies">Total count of changes.</param>
      /// <param name="dialog">Configuration Dialog, which is queried to update
      /// descriptors due to the changes on server.</param>
      public ApplyChangesProgressTracker(int totalCountOfApplies, IConfigurationDialogWithDisplayableObjects dialog)
      {
         _totalCountOfCountOfApplies = totalCountOfApplies;
         _currentCountOfChanges = 0;

         // DistinctUntilChanged skips repeated percentages, so the progress bar is updated on the
         // main thread only when the value changes.
         _progressValue.DistinctUntilChanged().ObserveOnMain().Subscribe(
            value => { dialog?.UpdateProgressBar(value); },
            ex => { Log.Error(ex, "Update progress bar failed."); }
         );
      }

      /// <summary>
      /// This method is called if the change is one.
      /// </summary>
      public void OnTick()
      {
         // note: it is called from different threads
         Interlocked.Increment(ref _currentCountOfChanges);
         // Integer math truncates, e.g. 2 of 3 applies gives 2*100/3 = 66; zero total applies
         // reports 100 at once.
         int percentOfChanges = (_totalCountOfCountOfApplies != 0) ? (_currentCountOfChanges * FULL_PERCENTS / _totalCountOfCountOfApplies) : FULL_PERCENTS;
         // The value is clamped to 0..100, so extra ticks beyond the total still show 100.
         var value = percentOfChanges.FitToInterval(0, FULL_PERCENTS);
         _progressValue.OnNext(value);
      }
   }
}

  /*
   * Keeps a WinForms ListView of processes in step with what an IProcessInformationObtain reports.
   * A thread-pool timer runs a full Obtain every second. While that query runs, each process
   * raised through OnPartialObtain is marshalled to the UI thread and inserted or updated as a row
   * keyed by process id. When Obtain returns, the cache is replaced by the full result and rows
   * whose id is no longer cached are removed. The cache also holds the previous sample from which
   * the workload and working-set change columns are derived. Start hooks everything up, and Stop
   * unhooks it and cancels a running query.
   */
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading;
  using System.Windows.Forms;
  using DRAREREX.Framework.BaseUtils;
  using DRAREREX.Framework.UI.Utility;
  using DRAREREX.Framework.Utility;
  using static System.Math;
  using Environment = System.Environment;
  using Support;
  
  namespace DRAREREX.LanriNix.Support
  {
      public class ProcessInformationPresenter
      {
          private const int REFRESH_TIME_MILLISECOND = 1000;
  
          private System.Threading.Timer _timer;
          private readonly ListView _view;
          private readonly CheckBox _checkShowAll;
          /// <summary>
          /// Maps process id to the latest sample. It is written from the UI thread by row updates
          /// and from the timer thread by cacheProcessInfos, hence the concurrent dictionary.
          /// </summary>
          private readonly ConcurrentDictionary<string, ProcessInformation> _processesCache;
          private readonly IProcessInformationObtain _processInformationObtainer;
          /// <summary>
          /// Number of timer callbacks inside updateInformation(object); it is used as a guard so
          /// only one Obtain runs at a time.
          /// </summary>
          private int _updateCount;
          private const string KB_FORMAT = " KB";
          /// <summary>
          /// Source of the token for the Obtain currently running; a new tick, Stop or toggling the
          /// show-all box cancels it.
          /// </summary>
          private CancellationTokenSource _cancellationToken;
  
          public ProcessInformationPresenter(IProcessInformationObtain processInformationObtainer, ProcessListView processListView) : 
              this(processInformationObtainer, processListView.ListView, processListView.ShowAllProcess)
          {
          }
  
          public ProcessInformationPresenter(IProcessInformationObtain processInformationObtainer, ListView listView, CheckBox checkShowAll)
          {
              _processInformationObtainer = processInformationObtainer.ArgumentNotNull("processInformationObtainer");
              _view = listView.ArgumentNotNull("listView");
              _checkShowAll = checkShowAll.ArgumentNotNull("checkShowAll");
              _processesCache = new ConcurrentDictionary<string, ProcessInformation>();
          }
  
          public void Start()
          {
              _processInformationObtainer.OnPartialObtain += processInformationObtainer_OnPartialObtain;
              _checkShowAll.CheckedChanged += checkShowAll_CheckedChanged;
              // A due time of 0 starts the first refresh at once; later refreshes follow every
              // REFRESH_TIME_MILLISECOND.
              _timer = new System.Threading.Timer(updateInformation, null, 0, REFRESH_TIME_MILLISECOND);
          }
  
          public void Stop()
          {
              _timer?.Dispose();
              _timer = null;
              stopUpdateInformation();
              _checkShowAll.CheckedChanged -= checkShowAll_CheckedChanged;
              _processInformationObtainer.OnPartialObtain -= processInformationObtainer_OnPartialObtain;
          }
  
          public IProcessInformationObtain ProcessInformationObtainer
          {
              get { return _processInformationObtainer; }
          }
  
          private void processInformationObtainer_OnPartialObtain(object sender, DataEventArgs<ProcessInformation> e)
          {
              _view.SyncMarshalToUIThreadIfRequired(() => updateInformation(e.Data));
          }
  
          /// <summary>
          /// Order matters here. The cache still holds the previous sample while the columns are
          /// built, so workload and change are computed against it, and only afterwards is the new
          /// sample stored. A process seen for the first time is added first and compared with
          /// itself. That gives 0 elapsed time and a NaN workload, which formatValue shows as an
          /// empty cell.
          /// </summary>
          private void updateInformation(ProcessInformation process)
          {
              if (!_processesCache.ContainsKey(process.ProcessId))
              {
                  _processesCache.TryAdd(process.ProcessId, process);
              }
  
              if (isProcessInfoShowed(process))
              {
                  updateExistedProcessInfo(process);
              }
              else
              {
                  createNewProcessInfo(process);
              }
  
              _processesCache[process.ProcessId] = process;
          }
  
          private void stopUpdateInformation()
          {
              _cancellationToken?.Cancel();
          }
  
          /// <summary>
          /// Cancelling makes Obtain return an empty list, so the running tick clears the cache and
          /// removes every row; the next tick refills the view with the new filter.
          /// </summary>
          private void checkShowAll_CheckedChanged(object sender, EventArgs e)
          {
              stopUpdateInformation();
          }
  
          private void updateInformation(object state)
          {
              // If another tick is still running, this one undoes its increment and returns
              // instead of starting an overlapping query.
              if (Interlocked.Increment(ref _updateCount) != 1)
              {
                  Interlocked.Decrement(ref _updateCount);
                  return;
              }
              
              try
              {
                  _cancellationToken?.Cancel();
                  _cancellationToken = new CancellationTokenSource();
                  
                  // An unchecked box requests only the program's own processes.
                  var result = ProcessInformationObtainer.Obtain(!_checkShowAll.Checked, _cancellationToken.Token);
                  cacheProcessInfos(result);
                  _view.SyncMarshalToUIThreadIfRequired(removeOutdatedProcessInfos);
              }
              finally
              {
                  Interlocked.Decrement(ref _updateCount);
              }
          }
  
          private bool isProcessInfoShowed(ProcessInformation pi)
          {
              return _view.Items.ContainsKey(pi.ProcessId);
          }
  
          private void removeOutdatedProcessInfos()
          {
              foreach (ListViewItem item in _view.Items)
              {
                  if (!_processesCache.ContainsKey(item.Name))
                  {
                      _view.Items.Remove(item);
                  }
              }
          }
  
          private void createNewProcessInfo(ProcessInformation pi)
          {
              var item = new ListViewItem(pi.ProcessId) { Name = pi.ProcessId };
              buildDisplayInfo(pi).Where(info => !item.SubItems.ContainsKey(info.Item1)).ForEach(info => item.SubItems.Add(info.Item2).Name = info.Item1);
              _view.Items.Add(item);
          }
  
          private void updateExistedProcessInfo(ProcessInformation pi)
          {
              var item = _view.Items[pi.ProcessId];
              buildDisplayInfo(pi)
                  .Where(info => item.SubItems[info.Item1].Text != info.Item2)
                  .ForEach(info => item.SubItems[info.Item1].Text = info.Item2);
          }
  
          /// <summary>
          /// Pairs of (sub-item name, text) in column order; row creation and row update both use
          /// these names as sub-item keys.
          /// </summary>
          private IEnumerable<Tuple<string, string>> buildDisplayInfo(ProcessInformation pi)
          {
              return new[]
              {
                  Tuple.Create(pi.ProcessId, pi.ProcessId),
                  Tuple.Create(nameof(pi.Name), pi.Name),
                  Tuple.Create("Workload", formatValue(calculateProcessorWorkloadFor(pi), "%")),
                  Tuple.Create(nameof(pi.WorkingSetSize), formatToMB(pi.WorkingSetSize)),
                  Tuple.Create("WorkingSetChange", formatToKB(calculateWorkingSetChange(pi))),
                  Tuple.Create(nameof(pi.ReadTransferCount), formatToKB(pi.ReadTransferCount)),
                  Tuple.Create(nameof(pi.OwnerName), formatOwnerName(pi)),
                  Tuple.Create(nameof(pi.VirtualSize), formatToMB(pi.VirtualSize)),
                  Tuple.Create(nameof(pi.WriteTransferCount), formatToMB(pi.WriteTransferCount))
              };
          }
  
          private static string formatToKB(ulong value)
          {
              return value + KB_FORMAT;
          }
  
          private static string formatToKB(double value)
          {
              return formatValue(value, KB_FORMAT);
          }
  
          private static string formatToMB(ulong value)
          {
              return value + " MB";
          }
          
          private static string formatValue(double value, string format)
          {
              // Zero and NaN both render as an empty cell, so first samples and idle processes
              // show nothing rather than 0.
              return value != 0 && !double.IsNaN(value) ? value + format : string.Empty;
          }
          
          /// <summary>
          /// Kernel and user times are in 100-nanosecond units. Dividing by 10000 gives CPU
          /// milliseconds, which are divided by the wall-clock milliseconds since the cached
          /// sample, scaled to percent and spread over the logical processors. Example: 5,000,000
          /// units over 1000 ms on 4 processors gives 500 / 1000 * 100 / 4 = 12.5.
          /// </summary>
          private double calculateProcessorWorkloadFor(ProcessInformation pi)
          {
              if (!_processesCache.TryGetValue(pi.ProcessId, out var oldPiInfo))
                  return 0;
              
              double kernelModeTime = pi.KernelModeTime - oldPiInfo.KernelModeTime;
              double userModeTime = pi.UserModeTime - oldPiInfo.UserModeTime;
              var passedMillisecondSinceLastSample = (pi.SamplingTime - oldPiInfo.SamplingTime).TotalMilliseconds;
              return Round((kernelModeTime + userModeTime) / 10000.0 / passedMillisecondSinceLastSample * 100 / Environment.ProcessorCount, 2);
          }
  
          private static string formatOwnerName(ProcessInformation pi)
          {
              return $"{pi.OwnerDomain}/{pi.OwnerName}";
          }
  
          /// <summary>
          /// Working-set sizes are stored in whole MB, so the difference is scaled by 1024 to KB:
          /// 120 MB after 118 MB gives 2048.
          /// </summary>
          private long calculateWorkingSetChange(ProcessInformation pi)
          {
              if (!_processesCache.TryGetValue(pi.ProcessId, out var oldPiInfo))
                  return 0;
              
              return (long) (pi.WorkingSetSize - oldPiInfo.WorkingSetSize) * 1024;
          }
  
          /// <summary>
          /// Replaces the cache rather than merging into it, so ids missing from the latest full
          /// query drop out, and their rows are removed next on the UI thread.
          /// </summary>
          private void cacheProcessInfos(IEnumerable<ProcessInformation> processes)
          {
              _processesCache.Clear();
              
              processes.ForEach(processesInfo => _processesCache.TryAdd(processesInfo.ProcessId, processesInfo));
          }
  
      }
  }

/*
 * Holds one paged history query against a face service proxy, with its sort, filter and paging
 * state and three wait handles that let threads signal cancel, refresh and completion. Equality
 * and hashing use only the service name, sort and filter, so tasks for the same query match
 * whatever their page position or event state.
 */
using DRAREREX.Reporting.FacePlugin.Contract;
using DRAREREX.Utility;
using DRAREREX.Framework.Utility;
using Drarerex.FaceService.Contract.Options;
using System;
using System.Threading;
using RequestSortOptions = DRAREREX.Reporting.FacePlugin.Contract.RequestSortOptions;

namespace DRAREREX.Reporting.FacePlugin.Dispatching
{
  internal class HistoryTask : IEquatable<HistoryTask>
  {
    public IFaceServiceProxy Service { get; set; }
    public RequestSortOptions Sort { get; set; }
    public RequestFilterOptions Filter { get; set; }
    public int PageIndex { get; set; }
    public int MaxPageIndex { get; set; }
    public int PageSize { get; set; }

    /// <summary>
    /// Manual-reset, so once Cancel sets it, every later IsCancelling call returns true at once.
    /// </summary>
    private volatile ManualResetEvent _cancel = new ManualResetEvent(false);

    /// <summary>
    /// Auto-reset: each Set releases one waiting thread, then clears itself.
    /// </summary>
    public volatile AutoResetEvent Refresh = new AutoResetEvent(false);
    public volatile ManualResetEvent Done = new ManualResetEvent(false);

    public bool Equals(HistoryTask other)
    {
      if (ReferenceEquals(null, other))
        return false;

      if (ReferenceEquals(this, other))
        return true;

      return Equals(other.Service.Name, Service.Name) &&
        Equals(other.Sort, Sort) &&
        Equals(other.Filter, Filter);
    }

    public void Cancel()
    {
      _cancel.Set();
    }

    /// <summary>
    /// Blocks up to the timeout and returns false if not cancelled, so it doubles as an
    /// interruptible sleep.
    /// </summary>
    public bool IsCancelling(int millisecondsTimeout)
    {
      return _cancel.WaitOne(millisecondsTimeout);
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as HistoryTask);
    }

    public override int GetHashCode()
    {
      // Uses the same three fields as Equals, so equal tasks get equal hashes.
      var hashCode = HashCodeUtility.Hash(HashCodeUtility.SEED, Service.Name);
                        hashCode = HashCodeUtility.Hash(hashCode, Sort);
                        hashCode = HashCodeUtility.Hash(hashCode, Filter);
      return hashCode;
    }

    public static bool operator ==(HistoryTask left, HistoryTask right)
    {
      // Static object.Equals handles null and same-reference cases before calling the
      // Equals(object) override.
      return Equals(left, right);
    }

    public static bool operator !=(HistoryTask left, HistoryTask right)
    {
      return !Equals(left, right);
    }
  }
}

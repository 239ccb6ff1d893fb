/*
 * One-way cancellation flag. Cancel sets it and IsCancellationRequested reads it, both under a
 * lock shared by all instances, and once set it is never cleared.
 */
namespace DRAREREX.System.Configuration.Controllers.Archives
{
  class ThreadCanceller
  {
    #region Private members

    private static readonly object _blockAccess = new object();
    private bool _cancelRequest = false;

    #endregion

    #region Properties

    public bool IsCancellationRequested
    {
      get { lock (_blockAccess) { return _cancelRequest; } }
    }

    #endregion

    #region Public methods

    public void Cancel()
    {
      lock (_blockAccess)
      {
        _cancelRequest = true;
      }
    }

    #endregion
  }
}

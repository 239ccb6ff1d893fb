/*
 * Brackets a batch of configuration changes. Construction begins changes on the configuration
 * service, and Commit asks the service to commit them. Dispose releases the handle from
 * BeginChanges only once, because the handle is cleared after the first call.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using System;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Configuration
{
  public sealed class SaveConfigurationTransaction : IDisposable
  {
    private readonly IRootContainer _root;
    private IDisposable _cleanup;
    
    public SaveConfigurationTransaction(IRootContainer root, bool addFirst = false)
    {
      _root = root;
      _cleanup = _root.ConfigurationService.BeginChanges(addFirst);
    }

    public void Dispose()
    {
      _cleanup?.Dispose();
      _cleanup = null;
    }

    public Task Commit() => _root.ConfigurationService.CommitChanges();
  }
}

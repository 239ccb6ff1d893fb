/*
 * Discovers host names on a background worker and exposes them sorted. Callers call Refresh and
 * read List after DiscoverHostsComplited fires.
 */
using System.Collections.Generic;
using System.ComponentModel;

using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
	/// <summary>
	/// An object with list of discovering hosts
	/// </summary>
	public sealed class HostNamesList
	{
		public event System.EventHandler DiscoverHostsComplited;

		private List<string> _hostList;

		public HostNamesList()
		{
			_hostList = new List<string>();
		}

		public List<string> List
		{
			get { return _hostList; }
		}

		public void Refresh()
		{
			using (var backgroundWorker = new BackgroundWorker())
			{
				DoWorkEventHandler doWorkHandler = null;
				doWorkHandler = (s, e) =>
				                	{
				                		try
				                		{
				                			// Discovery waits 500 milliseconds. Only the keys of
				                			// the returned dictionary are kept, and they replace
				                			// the list with a new sorted instance rather than
				                			// changing the old one.
				                			IDictionary<string, string> dict =
				                				garvito.ngp.BusinessLayer.Impl.Root.DiscoverHosts(
				                					System.TimeSpan.FromMilliseconds(500));
				                			_hostList = new List<string>(dict.Keys);
				                			_hostList.Sort();
				                		}
				                		catch (System.Exception ex)
				                		{
				                			// On failure the previous list stays in place and the
				                			// completion event still fires, so listeners cannot
				                			// tell success from failure by the event alone.
				                			Guard.RegisterException(ex, "Exception occurs while trying to discover hosts.");
				                		}
				                		// Each handler removes itself after running, so the worker
				                		// holds no handlers afterwards.
				                		backgroundWorker.DoWork -= doWorkHandler;
				                	};

				backgroundWorker.DoWork += doWorkHandler;

				RunWorkerCompletedEventHandler workerCompleted = null;
				workerCompleted = (s, e) =>
				                  	{
				                  		var handler = DiscoverHostsComplited;
				                  		if (handler != null)
				                  			handler(this, System.EventArgs.Empty);
				                  		backgroundWorker.RunWorkerCompleted -= workerCompleted;
				                  	};

				backgroundWorker.RunWorkerCompleted += workerCompleted;
				backgroundWorker.RunWorkerAsync();
			}
		}
	}
}

/*
 * Loads cameras from a set of hosts and publishes them as CameraAdapter lists through
 * CamerasLoaded, in at most two batches: cameras named in the priority list first, then every
 * other camera. Hosts named in the priority list are visited first, in list order. The priority
 * batch is raised as soon as the last listed host has been read, before the remaining hosts are
 * queried. Without a priority list all cameras form one low-priority batch, and errors are logged
 * rather than thrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.BusinessLayerObserver
{
	public class LoadCamerasCommand : ICommand
	{
		public event DataEventHandler<List<ICameraAdapter>> CamerasLoaded;

		private IEnumerable<IHost> _hosts;
		private IEnumerable<KeyValuePair<string, IList<string>>> _priorityServerAndCamerasToLoad;
		
		/// <summary>
		/// hosts must not be null; the priority list may be null, and the log then counts it as
		/// zero.
		/// </summary>
		public LoadCamerasCommand(IEnumerable<IHost> hosts, IEnumerable<KeyValuePair<string, IList<string>>> priorityServerAndCamerasToLoad)
		{
			_hosts = hosts.ArgumentNotNull("hosts");
			_priorityServerAndCamerasToLoad = priorityServerAndCamerasToLoad;
			Log.Info("[LoadCamerasCommand].[ctor] load cameras command created. IHost collection count = {0}, priority collection elements count = {1}", _hosts.Count(),
			         _priorityServerAndCamerasToLoad == null ? 0 : _priorityServerAndCamerasToLoad.Count());
		}

		/// <summary>
		/// Runs Execute synchronously on the caller's thread, ignores the token and returns an
		/// already completed task.
		/// </summary>
		public Task ExecuteAsync(CancellationToken token = default) { Execute(); return Task.CompletedTask; }

		public void Execute()
		{
			try
			{
				IList<IHost> sortedHosts;

				if (_priorityServerAndCamerasToLoad != null)
				{
					// Priority hosts come first in list order, matched by name with case ignored;
					// Union then appends the other hosts and drops repeats, so a host listed twice
					// is visited once. Entries naming unknown hosts disappear here.
					sortedHosts = _priorityServerAndCamerasToLoad
						.Select(entry => _hosts.FirstOrDefault(host => String.Equals(host.Name, entry.Key, StringComparison.InvariantCultureIgnoreCase)))
						.Where(host => host != null).Union(_hosts).ToList();
				}
				else
				{
					sortedHosts = _hosts.ToList();
				}

				var priorityCameras = new List<ICamera>();
				var lowPriorityCameras = new List<ICamera>();

				IEnumerator<KeyValuePair<string, IList<string>>> priorityEnumerator;

				// Example: entries (srvB, [cam1]) and (SRVB, [cam2]) with hosts srvA and srvB
				// become one entry srvB with [cam1, cam2]; srvB then yields the priority batch and
				// srvA goes wholly to the low-priority list. Null camera lists are skipped before
				// merging.
				priorityEnumerator = _priorityServerAndCamerasToLoad != null
					? _priorityServerAndCamerasToLoad
						.Where(entry => _hosts.Any(host => String.Equals(host.Name, entry.Key, StringComparison.InvariantCultureIgnoreCase)))
						.GroupBy(entry => entry.Key, StringComparer.InvariantCultureIgnoreCase)
						.Select(group => new KeyValuePair<string, IList<string>>(group.Key,
							group.Where(entry => entry.Value != null).SelectMany(entry => entry.Value).ToList()))
						.ToList().GetEnumerator()
					: null;

				// The priority enumerator moves in step with sortedHosts, so entry N is paired
				// with the Nth host; entries without a matching host are dropped and entries
				// naming the same host are merged, so each entry matches exactly one host.
				var endOfPriorities = priorityEnumerator == null || !priorityEnumerator.MoveNext();

				foreach (var host in sortedHosts)
				{
					var hostAddress = host.Name;

					Log.Info("[LoadCamerasCommand] loading cameras for host {0} ...", hostAddress);

					IList<ICamera> allCamerasOnHost = host.Cameras.ToList();

					Log.Info("[LoadCamerasCommand] ... found {0} cameras", allCamerasOnHost.Count);

					if (endOfPriorities)
					{
						lowPriorityCameras.AddRange(allCamerasOnHost);
						continue;
					}

					var priorityCamerasKeyValuePair = priorityEnumerator.Current;

					var priorityCamerasOnThisHost = priorityCamerasKeyValuePair.Value;

					var priorityCamerasOnThisHostBecomeToLoad = new List<ICamera>();

					if (priorityCamerasOnThisHost != null && priorityCamerasOnThisHost.Count > 0)
					{
						// Camera names are matched exactly, unlike host names; a null or empty
						// list puts the whole host into the low-priority batch.
						priorityCamerasOnThisHostBecomeToLoad =
							allCamerasOnHost.Where(camera => priorityCamerasOnThisHost.Contains(camera.Name)).ToList();

						priorityCameras.AddRange(priorityCamerasOnThisHostBecomeToLoad);
					}

					// Note: Enqueue other cameras on this host into another queue.
					lowPriorityCameras.AddRange(allCamerasOnHost.Except(priorityCamerasOnThisHostBecomeToLoad));

					// Once the last priority entry has been used, the priority batch is published
					// at once, and later hosts go straight to the low-priority list through the
					// check above.
					endOfPriorities = !priorityEnumerator.MoveNext();

					if (endOfPriorities)
					{
						if (priorityCameras.Count > 0)
						{
							onCamerasLoaded(priorityCameras, true);
						}
					}
				}

				// Publishes the priority batch here if entries were still left when the hosts ran
				// out.
				if (!endOfPriorities)
				{
					if (priorityCameras.Count > 0)
					{
						onCamerasLoaded(priorityCameras, true);
					}
				}

				if (lowPriorityCameras.Count > 0)
				{
					onCamerasLoaded(lowPriorityCameras);
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Load camera task failed.");
			}

			// The references are dropped after every run, whether it succeeded or failed.
			_hosts = null;
			_priorityServerAndCamerasToLoad = null;

			Log.Info("[LoadCamerasCommand] loading cameras completed.");
		}

		/// <summary>
		/// Wraps each camera in a CameraAdapter bound to the main root and passes the event raise
		/// to CallHelper.AsyncInvoke; the count is logged after handing it off.
		/// </summary>
		private void onCamerasLoaded(List<ICamera> cameras, bool firstPriority = false)
		{
			// The adapters belong to the main domain's root; the priority shows only in which batch comes first.
			var root = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IBusinessLayerProvider>().RootCollection.MainRoot;
			var cameraAdapters = cameras.Select(c => (ICameraAdapter)new CameraAdapter(c, root)).ToList();

			CallHelper.AsyncInvoke(() => CallHelper.Call(this, CamerasLoaded, cameraAdapters));

			Log.Info("[LoadCamerasCommand] {0} cameras loaded.", cameras.Count);
		}
	}
}

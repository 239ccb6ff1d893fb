/*
 * Feeds a list box view from a lazy-load manager. The constructor subscribes to DataReceived and
 * then starts loading. Each batch of key/value pairs is marshalled to the UI thread and handed to
 * the view. The selection is read back as a KeyValuePair whose key is the camera name and whose
 * value is the display name, and the constructor values are returned while nothing is selected.
 * Dispose only unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.LazyLoadListBoxView
{
	public class LazyLoadListBoxController : IDisposable
	{
		private readonly LazyLoadListBoxView _view;
		private readonly ISynchronizeInvoke _synchInvoke;
		private readonly ILazyLoadManager<IEnumerable<KeyValuePair<string, string>>> _lazyLoadManager;
		private readonly string _defaultCameraName;
		private readonly string _defaultDisplayName;

		/// <summary>
		/// The cast relies on the view's items being the KeyValuePair&lt;string, string&gt; entries
		/// passed to SetNewData.
		/// </summary>
		public string SelectedCamera
		{
			get
			{
				if (_view.SelectedItem != null)
				{
					return ((KeyValuePair<string, string>)_view.SelectedItem).Key;
				}
				return _defaultCameraName;
			}
		}

		public string SelectedDisplayName
		{
			get
			{
				if (_view.SelectedItem != null)
				{
					return ((KeyValuePair<string, string>)_view.SelectedItem).Value;
				}
				return _defaultDisplayName;
			}
		}

		public LazyLoadListBoxController(LazyLoadListBoxView view, ILazyLoadManager<IEnumerable<KeyValuePair<string, string>>> lazyLoadManager, string cameraName, string cameraDisplayName)
		{
			_view = Guard.ArgumentNotNull(view, "view");
			_lazyLoadManager = Guard.ArgumentNotNull(lazyLoadManager, "lazyLoadManager");
			// The UI-thread marshaller comes from the service locator rather than a parameter, and
			// is checked with Guard like the arguments.
			_synchInvoke = Guard.ArgumentNotNull(ServiceLocator.GetInstance<ISynchronizeInvoke>(), "SynchronizeInvoke");
			_defaultCameraName = cameraName;
			_defaultDisplayName = cameraDisplayName;
			// The default key reaches the view before any data is requested.
			_view.DefaultItemKey = cameraName;
			// Subscribing before StartGetValues ensures a result raised as soon as loading starts
			// is not missed.
			_lazyLoadManager.DataReceived += lazyLoadManager_DataReceived;
			_lazyLoadManager.StartGetValues();
		}

		private void lazyLoadManager_DataReceived(object sender, DataEventArgs<IEnumerable<KeyValuePair<string, string>>> dataEventArgs)
		{
			// The asynchronous marshal means the thread raising DataReceived does not wait for the
			// list box to be refilled.
			_synchInvoke.AsyncMarshalToUIThreadIfRequired(() => _view.SetNewData(dataEventArgs.Data));
		}

		/// <summary>
		/// Only detaches from the manager; the view and the manager stay owned elsewhere.
		/// </summary>
		public void Dispose()
		{
			_lazyLoadManager.DataReceived -= lazyLoadManager_DataReceived;
		}

	}
}

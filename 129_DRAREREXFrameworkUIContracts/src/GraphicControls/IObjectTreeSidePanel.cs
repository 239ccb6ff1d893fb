/*
 * Side panel widget with a tree of IItem entries, loaded from an IFolder through InitTreeAsync and
 * rebuilt through RebuildTreeAsync. Both methods return Task, so callers await them to observe
 * completion and any exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Folder;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
	public interface IObjectTreeSidePanel : IWidget
	{
		/// <summary>
		/// Write-only: the mode can be set but not read back through this interface.
		/// </summary>
		bool IsDeleteLayoutMode { set; }

		event KeyValueDataEventHandler<object, bool> ObjectSelected;

		/// <summary>
		/// Carries the camera, a bool and a CancelEventArgs in one tuple, so a handler can set
		/// Cancel on the last item.
		/// </summary>
		event DataEventHandler<(ICameraAdapter, bool, CancelEventArgs)> CameraCheckedChanging;

		event KeyValueDataEventHandler<ICameraAdapter, bool> CameraCheckedChanged;

		event DataEventHandler<object> CameraDragStarted;
		
		event DataEventHandler<Guid> DeleteLayoutRequested;

		IEnumerable<IItem> Items { get; }

		ISimpleButton ToObjectTreeButton { get; }

		void SetMonitoringMode(MonitoringModeType mode, bool bookmarkListVisible);

		void BindSelectedCameras(ObservableCollection<ICameraAdapter> selectedCameras);

		Task InitTreeAsync(IFolder folder, MonitoringModeType mode, bool bookmarkListShown, bool clear);

		void UpdateCheckedCamera(ICameraAdapter camera);

		Task RebuildTreeAsync();
	}
}

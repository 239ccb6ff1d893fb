/*
 * Creates WinForms-side previews, dialogs, editors, pickers and browser views, each returned
 * through its own interface. Dialogs that need a skin take a skinId string, and the previews and
 * several configuration dialogs take an IFrameTimer for animation. The archive, volume and host
 * editors all come back as IBaseObjectEditor, so callers tell them apart only by which method they
 * call. IUIControlsFactory inherits this interface, so any implementation of that interface also
 * provides these members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DetectorsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.TextEditorControl;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Factories
{
	public partial interface IWinFormsControlsFactory
	{
		/// <summary>
		/// enableDigitalZoom defaults to true, so a caller must pass false explicitly to turn it
		/// off.
		/// </summary>
		IDevicePreview CreateDevicePreview(IFrameTimer animationTimer, bool enableDigitalZoom = true);

		ITextSourcePreview CreateTextSourcePreview(IFrameTimer animationTimer);

		IArchiveConfigurationDialog CreateArchiveConfigurationDialog(string skinId, IFrameTimer animationTimer);

		IDetectorsConfigurationDialog CreateDetectorsConfigurationDialog(string skinId, IFrameTimer animationTimer);

		IDiscoveredIpDeviceView CreateDiscoveredIpDeviceView(System.Drawing.Size size);

		IDeviceConfigurationDialog CreateDeviceConfigurationDialog(string skinId, IFrameTimer animationTimer);

		IGeneralConfigurationDialog CreateGeneralConfigurationDialog(string skinId);

		/// <summary>
		/// userFunc is a delegate returning string[] rather than a fixed array, so the array is
		/// produced when the implementation invokes it, not by the caller up front.
		/// </summary>
		ISystemJournalView CreateJournalsDialog(string skinId, Func<string[]> userFunc);

		IPermissionsConfigurationDialog CreatePermissionsConfigurationDialog(string skinId);

		ITextEditorControl CreateTextEditorControl();

		IWebBrowserControl CreateWebBrowserControl(WebEngine engine);

		ICustomMonthCalendar CreateCustomMonthCalendar();

		/// <summary>
		/// Returns the same ICustomMonthCalendar as CreateCustomMonthCalendar, so either calendar
		/// can be used through one interface.
		/// </summary>
		ICustomMonthCalendar CreateCustomPersianMonthCalendar();

		// The older fragment-search views' pickers (133 ArchiveSearchRangeSelector, TreeViewSelector).
		DRAREREX.Framework.UI.Contracts.WinFormsControls.DateTimePickerControl.IDateTimePickerPanel CreateDateTimePickerPanel();

		DRAREREX.Framework.UI.Contracts.TreeViewControl.ITreeViewControl CreateTreeViewControl();

		IBaseObjectEditor CreateUnusedArchiveBlockVolumeEditor();

		IBaseObjectEditor CreateUsedArchiveBlockVolumeEditor();

		IBaseObjectEditor CreateArchiveObjectVolumeEditor();

		IBaseObjectEditor CreateNewArchiveEditor();

		IBaseObjectEditor CreateArchiveEditor();

		IBaseObjectEditor CreateCameraToArchiveBindingEditor();

		IBaseObjectEditor CreateArchiveReplicaEditor();

		IBaseObjectEditor CreateHostSummaryInfoEditor();

		IBaseObjectEditor CreateVolumeEditor();

		IBaseObjectEditor CreateRootFolderSpaceInfoView();

		IFileBrowserView CreateFileBrowserView();

		IDropDownDialogControl CreateDropDownDialogControl(Control control);

		/// <summary>
		/// context is the System.ComponentModel ITypeDescriptorContext of the kind a type editor
		/// receives. It is passed along with the current file names, the filter type and a parent
		/// Form.
		/// </summary>
		IRemoteFileListEditorView CreateRemoveFileListEditorView(ITypeDescriptorContext context, IEnumerable<string> files,
			FileBrowserFilterType fileFilterType, Form parent);

		IArchiveEncryptionKeyDialog CreateArchiveEncryptionKeyDialog();

		ILazyLoadListView CreateLazyLoadListView();

		/// <summary>
		/// Generic over the value type: lookup pairs each possible T with a string, and values
		/// holds the T values passed in. Both are read-only collections.
		/// </summary>
		IListValueEditorDialog<T> CreateListValueEditorDialog<T>(IReadOnlyCollection<Pair<T, string>> lookup, IReadOnlyCollection<T> values);

		IPasswordEditorControl CreatePasswordEditorControl();

		/// <summary>
		/// Returns the same IPasswordEditorControl type as CreatePasswordEditorControl; only the
		/// method chosen differs.
		/// </summary>
		IPasswordEditorControl CreateDevicePasswordEditorControl();
	}
}

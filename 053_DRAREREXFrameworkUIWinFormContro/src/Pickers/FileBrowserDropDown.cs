/*
 * Drop-down that lets the user browse a remote node file system and pick a file. RemotePicker
 * creates it and copies its settings onto it. Each SetSelectedValue call discards any previous
 * dialog, then builds a new browser view, controller and dialog starting from the given value. The
 * dialog's OK button is enabled only while the typed name parses as a path. When the dialog
 * closes, an OK result fetches the chosen file from the controller before Closed is raised, so the
 * picker reads the new value.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.NblServices.Configurator.FileBrowser;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.FileBrowser;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.Pickers;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.FIleBrowser;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Contracts.Configurator;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
	public class FileBrowserDropDown : Control, IDropDownUI
	{
		public INodeRemoteFileSystem FileSystem { get; set; }
		public string FilterDescription { get; set; }
		public string FilterExpression { get; set; }
		public string DefaultFileExtension { get; set; }
		public event EventHandler<CloseEventArgs> Closed;

		private FileBrowserController _controller;
		private DropDownDialogControl _dialog;
        protected Norvivio.Bl.Config.FileInfo SelectedValue;

		object IDropDownUI.GetSelectedValue()
		{
			return SelectedValue;
		}

		void IDropDownUI.SetSelectedValue(object value)
		{
			// The old dialog is removed first so repeated calls never stack dialogs or leave
			// handlers on them.
			destroyDialog();
            SelectedValue = value as Norvivio.Bl.Config.FileInfo;
            
			var view = CreateFileBrowserView();
			_controller = CreateFileBrowserController(view);
			// Not awaited: the dialog is shown while the controller is still loading.
			_controller.RunAsync();

			_dialog = new DropDownDialogControl(view);
			_dialog.Closed += dialog_Closed;

			// The drop-down takes the dialog's size, so the hosting form is sized to match.
			Size = _dialog.Size;
			Controls.Add(_dialog);

			view.CurrentFileNameChanged += (sender, args) =>
			{
				var legal = isLegalFilename(args.Data);
				_dialog.AllowDialogResultOk = legal;

				// An empty name disables OK but shows no error text.
				if (!legal && !args.Data.IsNullOrEmpty()) view.SetErrorMessage(StringResources.FileBrowser_InvalidFileName);
			};
		}

		public void SetError(string error)
		{
		}

		public virtual object SaveState()
		{
			return null;
		}

		public virtual void RestoreState(object state)
		{
		}

        /// <summary>
        /// Passed to the controller as CanSelect: only a FileInfo whose IsFile is true counts as a
        /// valid choice. Subclasses can override this.
        /// </summary>
        protected virtual bool Validate(object result)
        {
			return result is Norvivio.Bl.Config.FileInfo fileInfo && fileInfo.IsFile;
        }

		protected virtual FileBrowserView CreateFileBrowserView()
		{
			return new FileBrowserView { CanCreateNewFile = true };
		}

		protected virtual FileBrowserController CreateFileBrowserController(IFileBrowserView view)
		{
            // The SMB user name and password are carried over only when the current value is an
            // SMB share; otherwise no share credentials are passed.
            var smbShare = SelectedValue != null && SelectedValue.IsSmbShare ? new SmbShare {User = SelectedValue.UserName, Password = SelectedValue.Password} : null;
            
            return new FileBrowserController(view, SelectedValue, FileSystem, FilterDescription, FilterExpression)
			{
				DefaultFileExtension = DefaultFileExtension,
				NavigationStrategy = new LimitedNavigationStrategy(FileSystem),
                CanSelect = Validate,
				SmbShare = smbShare,
			};
		}

		/// <summary>
		/// The name counts as legal if either the DirectoryInfo or the FileInfo constructor accepts
		/// it. Null or "" makes both throw, so the result is false.
		/// </summary>
		private static bool isLegalFilename(string name)
		{
			try
			{
				new DirectoryInfo(name);
				return true;
			}
			catch
			{
				try
				{
					new System.IO.FileInfo(name);
					return true;
				}
				catch
				{
					return false;
				}
			}
		}

		private void destroyDialog()
		{
			if (_dialog == null)
				return;

			// The handler is detached before disposal so a disposed dialog cannot call back into
			// this control.
			_dialog.Closed -= dialog_Closed;
			Controls.Remove(_dialog);
			_dialog.Dispose();
			_dialog = null;
		}

		private async void dialog_Closed(object sender, CloseEventArgs e)
		{
			// On cancel, SelectedValue keeps the value from SetSelectedValue. The dialog is
			// destroyed only after the await, and Closed is raised only after that.
			if (e.DialogResult == DialogResult.OK)
                SelectedValue = await _controller.GetSelectedFileAsync();

			destroyDialog();
			CallHelper.Call(this, Closed, e);
		}
	}
	
	/// <summary>
	/// Picker for a remote FileInfo, shown as text through DisplayPath.
	/// </summary>
	public class RemoteFilePicker : PickerBase<Norvivio.Bl.Config.FileInfo, FileBrowserDropDown>
	{
		public INodeRemoteFileSystem FileSystem { get; set; }
		public string FilterDescription { get; set; }
		public string FilterExpression { get; set; }
		public string DefaultFileExtension { get; set; }
		public Norvivio.Bl.Config.EFileType FileType { get; set; }

		protected override FileBrowserDropDown CreateDropDownControl()
		{
			// The Folder file type gets the folder variant; every other type browses files.
			FileBrowserDropDown dd = FileType == Norvivio.Bl.Config.EFileType.Folder ? new FolderBrowserDropDown() : new FileBrowserDropDown();
			dd.FileSystem = FileSystem;
			dd.FilterDescription = FilterDescription;
			dd.FilterExpression = FilterExpression;
			dd.DefaultFileExtension = DefaultFileExtension;
			
			return dd;
		}

		protected override string FormatValue(Norvivio.Bl.Config.FileInfo value)
		{
            // A null value shows as empty text.
            return value?.DisplayPath ?? string.Empty;
		}
	}
}

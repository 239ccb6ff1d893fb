/*
 * Regional settings page: calendar type and culture name are edited in a RegionalSettingsEditor
 * and saved to the UI configuration storage. Editing status comes from the editor's own IsModified
 * and Status, and its ModifiedChanged event triggers a status update. Applying changes also
 * adjusts the current thread's culture for the chosen Persian or Gregorian calendar.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.RegionalSettings;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using IConfigurationStorage = DRAREREX.Framework.UI.Utility.IConfigurationStorage;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
	public sealed class RegionalSettingsConfigurableObject : BaseConfigurableObject<IRegionalSettings>, IGeneralSettingsConfigurableObject
	{
		private IRegionalSettingsView _editor;

		/// <summary>
		/// The business object is a new RegionalSettings; the values that get saved are read from
		/// the editor, not from this object.
		/// </summary>
		private RegionalSettingsConfigurableObject()
			: base(new RegionalSettings(), string.Empty, StringResources.RegionalSetting_Captipn, DisplayableObjectType.RegionalSettings)
		{
		}

		public static RegionalSettingsConfigurableObject Create()
		{
			return new RegionalSettingsConfigurableObject();
		}

		/// <summary>
		/// Reports Unchanged until an editor exists and reports a modification; otherwise it passes
		/// through the editor's Status.
		/// </summary>
		protected override EditingStatus HasChanges()
		{
			if (_editor == null || !_editor.IsModified)
			{
				return EditingStatus.Unchanged;
			}

			return _editor.Status;
		}

		protected async override Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
			if (_editor == null)
			{
				return;
			}

			// Storage is updated and saved first; then the editor is reinitialized and the status
			// recomputed, and only then is the thread culture adjusted.
			await CallHelper.AsyncInvoke(() =>
			{
				var regionalSettings = _editor.RegionalSettings;
				var configStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
				configStorage.CalendarType = regionalSettings.Calendar;
				configStorage.CultureName = regionalSettings.CultureName;
				configStorage.Save();
				_editor.InitializeSettings();
				UpdateEditingStatus();
				// Applied to Thread.CurrentThread.CurrentCulture, so the thread that runs this
				// delegate is the one affected.
				if (regionalSettings.Calendar == CalendarType.Persian)
					PersianCultureHelper.FixCultureForSupportPersianCalendar(Thread.CurrentThread.CurrentCulture);
				else
					PersianCultureHelper.FixCultureForSupportGregorianCalendar(Thread.CurrentThread.CurrentCulture);
			});
		}

		public override void CancelChanges()
		{
			if (_editor == null)
			{
				return;
			}

			// Reinitializes the editor on the UI thread when called from another thread, then
			// recomputes the status.
			ServiceLocator.GetInstance<ISynchronizeInvoke>().SyncMarshalToUIThreadIfRequired(() =>
			{
				_editor.InitializeSettings();
				UpdateEditingStatus();
			});
		}

		public Control GetEditor()
		{
			if (_editor == null)
			{
				_editor = new RegionalSettingsEditor();
				_editor.ModifiedChanged += editor_ModifiedChanged;
			}

			return (Control)_editor;
		}

		public void ReleaseEditor()
		{
		}

		public override void Dispose()
		{
			if (_editor != null)
			{
				_editor.ModifiedChanged -= editor_ModifiedChanged;
			}
			base.Dispose();
		}

		private void editor_ModifiedChanged(object sender, EventArgs e)
		{
			UpdateEditingStatus();
		}
	}
}

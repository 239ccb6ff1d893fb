/*
 * Base class for general-settings objects that share one IConfigurationManager. It lazily creates
 * a settings editor, binds it to a type descriptor over the business object, and forwards the
 * manager's ConfigurationChanged events to the OnConfigurationChanged hook. Applying changes runs
 * SaveChanges with that event detached. Subclasses supply CreateEditor and override SaveChanges,
 * OnEditorCreated and OnConfigurationChanged as needed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Configuration;

namespace DRAREREX.System.Configuration.Controllers.General.ConfigurableObjects
{
	public abstract class BaseGeneralSettingsConfigurableObject<T> : BaseConfigurableObject<T>, IGeneralSettingsConfigurableObject
		where T : class
	{
		/// <summary>
		/// Makes repeated Dispose calls no-ops, so the handler is detached and the editor disposed
		/// at most once.
		/// </summary>
		private bool _isDisposed;
		protected readonly IConfigurationManager ConfigurationManager;
		public BaseGeneralSettingsEditor Editor { get; protected set; }


		protected BaseGeneralSettingsConfigurableObject(T businessObject, string displayName, DisplayableObjectType type, IConfigurationManager configurationManager)
			: base(businessObject, "", displayName, type)
		{
			Descriptor = new ConfigurationSettingsTypeDescriptor<T>(businessObject);
			ConfigurationManager = configurationManager;
			ConfigurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
		}

		protected abstract BaseGeneralSettingsEditor CreateEditor();

		/// <summary>
		/// The editor is created once; Bind runs before OnEditorCreated, so subclasses can fill in
		/// values on an already bound editor.
		/// </summary>
		public Control GetEditor()
		{
			if (Editor == null)
			{
				Editor = CreateEditor();
				Editor.Bind(Descriptor);
				OnEditorCreated();
			}
			return Editor;
		}

		protected virtual void OnEditorCreated()
		{
		}

		public void ReleaseEditor()
		{
		}

		public override void Dispose()
		{
			if (_isDisposed)
			{
				return;
			}
			ConfigurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
			_isDisposed = true;

			Editor?.Dispose();
			base.Dispose();
		}

		protected virtual void UpdateBusinessObject()
		{
			UpdateBusinessObject(BusinessObject);
		}
		protected void UpdateBusinessObject(T businessObject)
		{
			BusinessObject = businessObject;
			Descriptor.Update(businessObject);
		}

		/// <summary>
		/// ConfigurationChanged is detached during SaveChanges so that any such event raised while
		/// saving is not handled by this object. The finally block re-attaches it even if saving
		/// throws. Descriptor properties are reset only when something was modified.
		/// </summary>
		protected async override Task ProcessApplyChanges(IApplyChangesProgressTracker progressTracker)
		{
            Log.Debug($"ApplyChanges enter, IsModified = {IsModified()}");
			if (IsModified())
			{
				ConfigurationManager.ConfigurationChanged -= configurationManager_ConfigurationChanged;
				try
				{
					await SaveChanges();
				}
				finally
				{
					ConfigurationManager.ConfigurationChanged += configurationManager_ConfigurationChanged;
				}
                Log.Debug("ApplyChanges, updating BusinessObject.");
                ResetDescriptorProperties(false);
			}
            Log.Debug("ApplyChanges exit.");
        }
		/// <summary>
		/// Equality depends only on Type, so any two objects of the same displayable type compare
		/// equal.
		/// </summary>
		public override bool Equals(IConfigurableObject other)
		{
			return other != null && Type == other.Type;
		}

		public override int GetHashCode()
		{
			return HashCodeUtility.Hash(base.GetHashCode(), Type);
		}

		public virtual async Task SaveChanges()
		{
		}

		protected virtual void OnConfigurationChanged(ConfigurationSettingsGroup group)
		{
		}

		private void configurationManager_ConfigurationChanged(object sender, Framework.Utility.DataEventArgs<ConfigurationSettingsGroup> e)
		{
			OnConfigurationChanged(e.Data);
		}
	}
}

/*
 * Base for the controllers of the selected item in the permissions dialog. It stores the root,
 * view and selection, and subscribes to the selection's DescriptorUpdated stream, skipping null
 * descriptors and switching to the main thread before calling the overridable OnDescriptorUpdated.
 * Subclasses add their own subscriptions to Cleanup so one Dispose releases them all.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.PermissionsConfigurationDialog;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Configuration.Controllers.Permissions
{
	public class SelectedSecurityObjectController : IDisposable
	{
		protected IRootConfigurableObject RootConfigurableObject { get; }

		protected IPermissionsConfigurationDialog View { get; }

		public IConfigurableObject SelectedObject { get; }

		protected CompositeDisposable Cleanup { get; } = new CompositeDisposable();

		protected SelectedSecurityObjectController(IRootConfigurableObject rootConfigurableObject, IPermissionsConfigurationDialog view, IConfigurableObject selectedObject)
		{
			RootConfigurableObject = rootConfigurableObject;
			View = view;
			SelectedObject = selectedObject;

			// The selected object must implement IDisplayableObject or this cast throws.
			Cleanup.Add(
				((IDisplayableObject)SelectedObject)
					.DescriptorUpdated
					.Where(d => d != null)
					.ObserveOnMain()
					.Subscribe(OnDescriptorUpdated)
				);
		}

		protected virtual void OnDescriptorUpdated(IBaseObjectDescriptor descriptor)
		{
		}

		public virtual void Update()
		{
		}

		public virtual void Dispose()
		{
			Cleanup.Dispose();
		}
	}
}

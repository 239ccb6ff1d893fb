using System;
using System.Collections.Generic;

namespace DRAREREX.Framework.Utility.CustomUIA
{
	/// <summary>
	/// Base for objects that UI Automation tells apart by an identifier of their own: each instance
	/// gets a new one when it is created and keeps it for its lifetime.
	/// </summary>
	public abstract class UIAObjectGuidSupport : UIAHelpTextSupport, IUIAObjectGuidSupport
	{
		private readonly Guid _objectGuid = Guid.NewGuid();

		public virtual Guid ObjectGuid
		{
			get { return _objectGuid; }
		}
	}

	/// <summary>
	/// Base for controls that show themselves to UI Automation. The provider is made by
	/// UIAProviderFabric on first request and kept; name, automation id and children are empty
	/// unless a derived class gives them (the provider then uses its defaults).
	/// </summary>
	public abstract class UIAProviderSupport : UIAObjectGuidSupport, IUIAProviderSupport
	{
		/// <summary>
		/// Held as object so that the class loads where the UI Automation assemblies are absent
		/// (Mono); they are needed only once a provider is asked for.
		/// </summary>
		private object _uiaProvider;

		public bool IsUIAProviderExists
		{
			get { return _uiaProvider != null; }
		}

		public IFragmentProvider UIAProvider
		{
			get { return (IFragmentProvider)(_uiaProvider ?? (_uiaProvider = UIAProviderFabric())); }
		}

		public virtual List<IUIAProviderSupport> UIAChildControls
		{
			get { return null; }
		}

		public virtual string UIAName
		{
			get { return null; }
		}

		public virtual string UIAAutomationId
		{
			get { return null; }
		}

		protected abstract FragmentProvider UIAProviderFabric();
	}
}

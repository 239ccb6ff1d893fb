using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Provider;

namespace DRAREREX.Framework.Utility.CustomUIA
{
	/// <summary>
	/// This type is ComVisible becauses its using for creating ComAspects
	/// </summary>
	[ComVisible(true)]
	public abstract class FragmentRootProvider : FragmentProvider, IFragmentRootProvider
	{
		protected FragmentRootProvider(IUIAProviderSupport control)
			: base(control)
		{
		}

		#region IRawElementProviderFragmentRoot
		/// <summary>
		/// A root is its own fragment root, so the descendants can reach it through their Parent
		/// chain.
		/// </summary>
		public override IRawElementProviderFragmentRoot FragmentRoot
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// By default no hit testing is done; derived roots override this to resolve a child at
		/// screen coordinates.
		/// </summary>
		public virtual IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
		{
			return null;
		}

		/// <summary>
		/// Can be null if no one FragmentProvider on root FragmetProvider is ready to be Focused;
		/// This FragmentRootProvider must implement this method as virtual and have override if it has Childrent which can be Focused
		/// </summary>
		public virtual IRawElementProviderFragment GetFocus()
		{
			return null;
		}
		#endregion
	}
}

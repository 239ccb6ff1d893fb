/*
 * Base for custom UI Automation fragment providers that wrap an IUIAProviderSupport control and
 * expose it as a node in the automation tree. The constructor records the control and sets fixed
 * base properties, while name and automation id are read from the control on demand. Reading
 * FirstChild or LastChild rebuilds the child list from the control's current UIAChildControls,
 * relinking each child provider's sibling pointers and setting its Parent to this instance, so
 * sibling links stay as the last rebuild on the parent left them. Screen bounds come from the
 * abstract BoundAbs and are converted into a WPF Rect for UIA clients.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Provider;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.Utility.CustomUIA
{
	/// <summary>
	/// This type is ComVisible becauses its using for creating ComAspects
	/// </summary>
	[ComVisible(true)]
	public abstract class FragmentProvider : SimpleProvider, IFragmentProvider
	{
		/// <summary>
		/// Numeric UIA property identifiers passed to SetStaticProperty in the constructor; the
		/// last one is the control type id used for a custom control.
		/// </summary>
		private const int UIA_ProviderDescriptionPropertyId = 30107;
		private const int UIA_ControlTypePropertyId = 30003;
		private const int UIA_LocalizedControlTypePropertyId = 30004;
		private const int UIA_IsKeyboardFocusablePropertyId = 30009;
		private const int UIA_IsControlElementPropertyId = 30016;
		private const int UIA_IsContentElementPropertyId = 30017;
		private const int UIA_CustomControlTypeId = 50025;

		public abstract Rectangle BoundAbs
		{
			get;
		}

		public abstract IRawElementProviderFragmentRoot FragmentRoot
		{
			get;
		}

		protected List<FragmentProvider> _childProviders = new List<FragmentProvider>();

		protected FragmentProvider(IUIAProviderSupport control)
		{
			// An existing provider is only logged; construction still continues and this provider
			// captures the control.
			if (control.IsUIAProviderExists)
				Log.Error(string.Format("Control = {0} already has another provider!", control));

			_control = control;

			//-- 1. Base properties
			SetStaticProperty(UIA_ProviderDescriptionPropertyId, "ObvetixNext GUI custom UIA API Provider");
			SetStaticProperty(UIA_ControlTypePropertyId, UIA_CustomControlTypeId);
			// ControlType reads _control, so this line depends on _control being assigned above.
			SetStaticProperty(UIA_LocalizedControlTypePropertyId, ControlType);
			SetStaticProperty(UIA_IsKeyboardFocusablePropertyId, false);
			SetStaticProperty(UIA_IsControlElementPropertyId, true);
			SetStaticProperty(UIA_IsContentElementPropertyId, true);
			//-------------------------------------
		}

		public string ControlType
		{
			get
			{
				return UIAHelpers.GetTypeOf(_control);
			}
		}

		public string ProviderType
		{
			get
			{
				return UIAHelpers.GetTypeOf(this);
			}
		}

		protected override string GetName()
		{
			// A null UIAName becomes an empty string, whereas a null automation id falls back to
			// the control's type name.
			return _control.UIAName ?? string.Empty;
		}

		protected override string GetAutomationId()
		{
			return _control.UIAAutomationId ?? ControlType;
		}

		protected Rectangle RootNativeWinBoundAbs
		{
			get
			{
				// The root control comes through the Parent chain, so a provider with no parent
				// and no override gets null here, which is logged and yields an empty rectangle.
				if (RootWinFormControl == null)
				{
					Log.Error($"rootWinFormControl == null in \"RootNativeWinBoundAbs\" called for {GetType()}; control = {ToStr(_control)}");
					return Rectangle.Empty;
				}

				// Client area of the root WinForms control, converted to screen coordinates.
				return RootWinFormControl.RectangleToScreen(RootWinFormControl.ClientRectangle);
			}
		}

		#region IFragmentProvider

		/// <summary>
		/// For some Providers we need this virtual Parent to enable an appropriate tree dispositions
		/// </summary>
		[DefaultValue(null)]
		public virtual IFragmentProvider Parent
		{
			get;
			protected set;
		}

		public virtual Control RootWinFormControl
		{
			get
			{
				// Defers to the parent, so the chain climbs until some provider overrides this; it
				// returns null once a provider has no Parent.
				return Parent?.RootWinFormControl;
			}
		}

		public FragmentProvider FirstChild
		{
			get
			{
				RelinkProvidersOfChildControls();
				// Yields null when the rebuilt list has no children, which UIA treats as no child.
				return _childProviders.DefaultIfEmpty(null).FirstOrDefault();
			}
		}

		public FragmentProvider LastChild
		{
			get
			{
				RelinkProvidersOfChildControls();
				return _childProviders.DefaultIfEmpty(null).LastOrDefault();
			}
		}

		public FragmentProvider NextSibling
		{
			get;
			protected set;
		}

		public FragmentProvider PreviousSibling
		{
			get;
			protected set;
		}

		public virtual IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
		{
			return null;
		}

		public virtual void SetFocus()
		{
		}

		/// <summary>
		/// Sibling links change only when the parent rebuilds its children, so NextSibling and
		/// PreviousSibling reflect the parent's last FirstChild or LastChild read; unhandled
		/// directions return null.
		/// </summary>
		public IRawElementProviderFragment Navigate(NavigateDirection direction)
		{
			switch (direction)
			{
				case NavigateDirection.Parent: return Parent;
				case NavigateDirection.FirstChild: return FirstChild;
				case NavigateDirection.LastChild: return LastChild;
				case NavigateDirection.NextSibling: return NextSibling;
				case NavigateDirection.PreviousSibling: return PreviousSibling;
				default: return null;
			}
		}

		public Rect BoundingRectangle
		{
			get
			{
				try
				{
					Rectangle bound = BoundAbs;
					Rect ret = new Rect();

					// An empty BoundAbs leaves the default Rect of all zeros; for example bound
					// (10, 20, 100, 50) gives X=10, Y=20, Width=100, Height=50.
					if (bound != Rectangle.Empty)
					{
						ret.X = bound.Left;
						ret.Y = bound.Top;
						ret.Width = bound.Width;
						ret.Height = bound.Height;
					}

					Log.Info("*** uia_b = {0}", ret);
					return ret;
				}
				catch (Exception e)
				{
					// Any exception from BoundAbs is logged and reported as a zero-size Rect, so
					// it never reaches the UIA caller.
					Log.Error(e, "[UIA]: Can not construct UiaRect with bounding rectangle");
					return new Rect();
				}
			}
		}

		/// <summary>
		/// Can be null if no information about this fragment from some reasons
		/// </summary>
		public int[] GetRuntimeId()
		{
			return null;
		}

		#endregion

		protected void ClearChildProvidersCache()
		{
			foreach (FragmentProvider fp in _childProviders)
			{
				fp.PreviousSibling
				=
				fp.NextSibling // чтобы сборщик мусора постарался бынстрее их убил
				= null;
			}

			_childProviders.Clear();
		}

		/// <summary>
		/// Виджеты могут создаваться в любой момент
		/// пересвязку будем делать бьльше-менше лениво при работе с отношениями
		/// </summary>
		protected void RelinkProvidersOfChildControls()
		{
			// Starts from an empty list each time, so membership and order follow UIAChildControls
			// as it is now.
			ClearChildProvidersCache();

			try
			{
				// A null child collection counts as empty and null entries are dropped; children
				// whose provider is not suitable to be presented are skipped and left out of the
				// sibling chain.
				IEnumerable<IUIAProviderSupport> res =
					(_control.UIAChildControls ?? new List<IUIAProviderSupport>())
						.Where(x => x != null)
						.ToList()
						.Where(x => x.UIAProvider.IsControlSutableToBePresented);

				FragmentProvider prev = null;
				foreach (IUIAProviderSupport x in res)
				{
					// Every presented child's provider must be a FragmentProvider; any other type
					// throws InvalidCastException, which the catch turns into an empty child list.
					FragmentProvider cur = (FragmentProvider)x.UIAProvider;

					cur.PreviousSibling = prev;
					if (prev != null)
						prev.NextSibling = cur;

					_childProviders.Add(cur);

					prev = cur;
					cur.Parent = this;
				}

				// Makes the last child end the chain.
				if (prev != null)
					prev.NextSibling = null;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "[UIA]: Some error in GraphicPaneUIAProvider.RelinkProvidersOfChildControls()");
				// On failure the partly built list is discarded, so navigation reports no children
				// instead of a half-linked chain.
				ClearChildProvidersCache();
			}
		}
	}
}

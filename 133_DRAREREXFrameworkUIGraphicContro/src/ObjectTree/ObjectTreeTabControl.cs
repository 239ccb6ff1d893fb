using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.CompositeBackgroundButton;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.Layouts.Springs;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
#region ReSharper

// ReSharper disable VirtualMemberCallInConstructor

#endregion
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.ObjectTree
{
	public class ObjectTreeTabControl : Widget.Widget, IObjectTreeTabControl
	{
		public const string TAB_SKIN_ID = "{B6489CD3-902F-48C5-BFB0-94E9E9EC38DB}";

		private readonly Dictionary<ViewType, ICompositeBackgroundButton> _tabs = new Dictionary<ViewType, ICompositeBackgroundButton>();

		private readonly Dictionary<ViewType, string> _names = new Dictionary<ViewType, string>
		{
			{ViewType.Device, StringResources.ObjectTreeTabPanel_Servers},
			{ViewType.AcfaComponent, StringResources.ObjectTreeTabPanel_AcfaComponents},
			{ViewType.Group, StringResources.DeviceConfigurationDialog_FolderCheckBoxText},
			{ViewType.Layout, StringResources.UIOptionsEditor_LayoutsGroupBox},
			{ViewType.Programming, StringResources.SystemToolbar_Programming_Caption},
		};

		private const int ROW_COUNT = 2;

		private readonly ConstantSpring _tabSpring = new ConstantSpring(0);

		public event DataEventHandler<ViewType> ViewSelected;

		public ObjectTreeTabControl(string skinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer) : base(skinId, renderer, ((IGraphicControlsFactory)controlsFactory).LayerFactory)
		{
			var layout = new SpringLayout();
			Layout = layout;

			// The Group tab is created only when the main domain grants group panel access;
			// every later lookup of Group must be guarded, because indexing _tabs with a missing
			// key throws.
			var managedViewTypes = _names.Keys.Where(viewType => viewType != ViewType.Group || SecurityPermissionChecker.CheckFeatureAccessForMainDomain(Norvivio.Bl.Security.EFeatureAccess.FeatureAccessGroupPanel)).ToList();

			managedViewTypes.ForEach(viewType =>
			{
				var tab = ((IGraphicControlsFactory)controlsFactory).CreateCompositeBackgroundButton(TAB_SKIN_ID);
				((IGraphicControl)tab).Tag = viewType;
				((ISimpleButton)tab).Text = _names[viewType];
				((IGraphicControl)tab).AutoSize = false;
				((ISimpleButton)tab).Click += tabClick;
				_tabs[viewType] = tab;
				Controls.Add(tab);
			});

			setChecked(_tabs[ViewType.Device]);
			configureLayout(layout, managedViewTypes.Contains(ViewType.Group));
		}

		public void SetTabVisibility(ViewType view, bool visible)
		{
			// A tab this control does not make (Group without its right, another generation's view) has nothing to
			// show or hide.
			if (_tabs.TryGetValue(view, out var tab))
				setVisible(tab, visible);
		}

		protected override void OnSizeChanged()
		{
			base.OnSizeChanged();
			// The spring is half the width rounded up, plus one, so two tabs side by side cover
			// the full width with no gap. For example, width 101 gives 52 per tab.
			_tabSpring.SetPreferredValue((int)Math.Ceiling(Width/2m) + 1);
		}

		private void setVisible(ICompositeBackgroundButton tab, bool visible)
		{
			((IGraphicControl)tab).IsVisible = visible;

			// If the tab being hidden was checked, fall back to Device so that one tab stays
			// checked. Hiding Device itself while checked leaves it checked, because tabClick
			// returns early for an already checked tab.
			if (((ISimpleButton)tab).IsChecked && !((IGraphicControl)tab).IsVisible)
				tabClick(_tabs[ViewType.Device], EventArgs.Empty);
		}

		private void tabClick(object sender, EventArgs e)
		{
			var tab = sender as ICompositeBackgroundButton;
			// Clicking the tab that is already checked does nothing, so ViewSelected is raised
			// only when the view changes.
			if (tab == null || ((ISimpleButton)tab).IsChecked)
				return;

			var tagValue = ((IGraphicControl)tab).Tag;
			if (!(tagValue is ViewType))
				return;

			var viewType = (ViewType) tagValue;

			// The check is moved before the event is raised, so handlers see the new tab as
			// checked.
			setChecked(tab);
			CallHelper.Call(ViewSelected, this, viewType);
		}

		private void setChecked(ICompositeBackgroundButton tab)
		{
			_tabs.Values.ForEach(t =>
				{
					// The Checked flag is set on the chosen tab and cleared on all the others,
					// which keeps exactly one tab checked.
					if (t == tab)
						((ISimpleButton)t).State |= ButtonState.Checked;
					else
						((ISimpleButton)t).State &= ~ButtonState.Checked;
				}
			);
		}

		/// <summary>
		/// Device and AcfaComponent form the top row. Layout and Programming share the bottom row, and both are
		/// placed after Group when it exists, so they overlap each other at the same position. The
		/// bottom row is attached below AcfaComponent.
		/// </summary>
		private void configureLayout(SpringLayout layout, bool hasGroupTab)
		{
			layout.SetConstraint(Edge.Top,  _tabs[ViewType.Device],  0, Edge.Top,    this);
			layout.SetConstraint(Edge.Top,  _tabs[ViewType.AcfaComponent],     0, Edge.Top,    this);
			layout.SetConstraint(Edge.Top,  _tabs[ViewType.Layout],   0, Edge.Bottom, _tabs[ViewType.AcfaComponent]);
			layout.SetConstraint(Edge.Top,  _tabs[ViewType.Programming],   0, Edge.Bottom, _tabs[ViewType.AcfaComponent]);

			layout.SetConstraint(Edge.Bottom, _tabs[ViewType.Layout],   0, Edge.Bottom, this);
			layout.SetConstraint(Edge.Bottom, _tabs[ViewType.Programming],   0, Edge.Bottom, this);

			layout.SetConstraint(Edge.Left, _tabs[ViewType.Device], 0, Edge.Left, this);
			layout.SetConstraint(Edge.Left, _tabs[ViewType.AcfaComponent],    0, Edge.Right, _tabs[ViewType.Device]);

			if (hasGroupTab)
			{
			layout.SetConstraint(Edge.Top,  _tabs[ViewType.Group],   0, Edge.Bottom, _tabs[ViewType.Device]);
			layout.SetConstraint(Edge.Bottom, _tabs[ViewType.Group],   0, Edge.Bottom, this);
			}

			if (hasGroupTab)
			{
			layout.SetConstraint(Edge.Left, _tabs[ViewType.Group],   0, Edge.Left, this);
			layout.SetConstraint(Edge.Left, _tabs[ViewType.Layout],   0, Edge.Right, _tabs[ViewType.Group]);
			layout.SetConstraint(Edge.Left, _tabs[ViewType.Programming],   0, Edge.Right, _tabs[ViewType.Group]);
			}
			else
			{
			layout.SetConstraint(Edge.Left, _tabs[ViewType.Layout],   0, Edge.Left, this);
			layout.SetConstraint(Edge.Left, _tabs[ViewType.Programming],   0, Edge.Left, this);
			}

			// Each tab's right edge is its left neighbour's edge plus the shared spring, so every
			// tab in a row has the same width.
			layout.SetConstraint(Edge.Right, _tabs[ViewType.Device], _tabSpring, Edge.Left,  this);
			layout.SetConstraint(Edge.Right, _tabs[ViewType.AcfaComponent],    _tabSpring, Edge.Right, _tabs[ViewType.Device]);

			if (hasGroupTab)
			{
			layout.SetConstraint(Edge.Right, _tabs[ViewType.Group], _tabSpring, Edge.Left,  this);
			layout.SetConstraint(Edge.Right, _tabs[ViewType.Layout], _tabSpring, Edge.Right, _tabs[ViewType.Group]);
			layout.SetConstraint(Edge.Right, _tabs[ViewType.Programming], _tabSpring, Edge.Right, _tabs[ViewType.Group]);
			}
			else
			{
			layout.SetConstraint(Edge.Right, _tabs[ViewType.Layout], _tabSpring, Edge.Left, this);
			layout.SetConstraint(Edge.Right, _tabs[ViewType.Programming], _tabSpring, Edge.Left, this);
			}
		}
	}
}

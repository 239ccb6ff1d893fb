/*
 * A container widget with a toggle-button caption bar on top and one replaceable content widget
 * below it, laid out by a spring layout. Clicking the caption flips the collapsed state: collapsed
 * shrinks the panel to the caption height plus vertical padding, and expanded restores
 * expandedHeight, which is the content's expanded height plus the caption height. Caption resizes
 * and skin application keep that height and the layout constraints current. Only the click path
 * raises CollapsedChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.CollapsiblePanel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.CollapsiblePanel
{
	public class CollapsiblePanel : Widget.Widget, ICollapsiblePanel
	{
		/// <summary>
		/// Used until ContentPanelExpandedHeight is set; with a 24-pixel caption the expanded panel
		/// is 124 high.
		/// </summary>
		private const int DEFAULT_CONTENT_PANEL_EXPANDED_HEIGHT = 100;

		private readonly IToggleButton captionBar;
		
		private IWidget contentPanel;
		/// <summary>
		/// The cast relies on Layout staying the SpringLayout assigned in the constructor; any
		/// other layout type would throw InvalidCastException here.
		/// </summary>
		private SpringLayout springLayout
		{
			get
			{
				return (SpringLayout)Layout;
			}
		}
		
		public CollapsiblePanel(string skinId, string captionBarSkinId, IGraphicControlsFactory factory, IGraphicControlRenderer renderer, 
			string caption, string captionTooltip)
			: base(skinId, renderer, factory.LayerFactory)
		{
			Guard.ArgumentNotNull(factory, "factory");
			// Must run before any constraint is set, because springLayout casts Layout.
			Layout = new SpringLayout();

			captionBar = factory.CreateLayerToggleButton(captionBarSkinId);
			captionBar.Text = caption;
            captionBar.ToolTipInfo.Title = captionTooltip;
			captionBar.SizeChanged += captionBar_SizeChanged;
			captionBar.Click += captionBar_Click;
			captionBar.SkinApplied += captionBar_SkinApplied;

			// Assigns the field, not the property, so no resize happens; expandedHeight stays 0
			// until the caption's size changes.
			contentPanelExpandedHeight = DEFAULT_CONTENT_PANEL_EXPANDED_HEIGHT;

			Controls.Add(captionBar);

			IsCollapsed = false;
		}

		public int ExpandedHeight
		{
			get
			{
				return expandedHeight;
			}
		}

		public int CaptionHeight
		{
			get
			{
				return captionBar.Height;
			}
		}

		private void captionBar_SizeChanged(object sender, EventArgs e)
		{
			// Keeps expandedHeight in step with the caption, for example after the skin sets the
			// caption size.
			setExpandedHeight();
		}

		private void captionBar_Click(object sender, EventArgs e)
		{
			// This is the only caller that passes sendEvent true, so only user clicks raise
			// CollapsedChanged.
			switchCollapsedState(!IsCollapsed, true);
		}

		/// <summary>
		/// The caption is pinned to the top, left and right edges. The content runs from the
		/// caption's bottom to the panel's bottom, so it gets whatever height the panel's Size
		/// leaves.
		/// </summary>
		private void arrangeControls()
		{
			springLayout.SetConstraint(Edge.Left, captionBar, 0, Edge.Left, this);
			springLayout.SetConstraint(Edge.Right, captionBar, 0, Edge.Right, this);
			springLayout.SetConstraint(Edge.Top, captionBar, 0, Edge.Top, this);

			if (contentPanel != null)
			{
				springLayout.SetConstraint(Edge.Top, contentPanel, 0, Edge.Bottom, captionBar);
				springLayout.SetConstraint(Edge.Left, contentPanel, 0, Edge.Left, this);
				springLayout.SetConstraint(Edge.Right, contentPanel, 0, Edge.Right, this);
				springLayout.SetConstraint(Edge.Bottom, contentPanel, 0, Edge.Bottom, this);
			}

			InvalidateLayout();
		}

		private int contentPanelExpandedHeight;
		public int ContentPanelExpandedHeight
		{
			get
			{
				return contentPanelExpandedHeight;
			}
			set
			{
				// Recomputes the target height and reapplies the current state without an event.
				// An expanded panel resizes at once, and a collapsed one keeps its caption height.
				contentPanelExpandedHeight = value;
				setExpandedHeight();
				switchCollapsedState(IsCollapsed, false);
			}
		}

		public string Caption
		{
			get
			{
				return captionBar.Text;
			}
			set
			{
				captionBar.Text = value;
			}
		}

		public IWidget ContentPanel
		{
			get
			{
				return contentPanel;
			}
			set
			{
				// Null is rejected. The same instance returns early, so it is not removed and
				// re-added.
				Guard.ArgumentNotNull(value, "value");

				if (contentPanel == value)
				{
					return;
				}

				// The old panel is detached from the layout and from Controls before the new one
				// is added.
				if (contentPanel != null)
				{
					removeContentPanel();
				}

				contentPanel = value;
				addContentPanel();
			}
		}

		private bool isCollapsed;

		public bool IsCollapsed
		{
			get
			{
				return isCollapsed;
			}
			set
			{
				// A programmatic change resizes the panel and syncs the caption's toggle state,
				// but raises no CollapsedChanged.
				if (isCollapsed != value)
				{
					switchCollapsedState(value, false);
					captionBar.IsToggleOn = value;
				}
			}
		}

		private int expandedHeight;

		public event EventHandler CollapsedChanged;

		/// <summary>
		/// Padding is not included here. For example, content 100 and caption 24 give 124.
		/// </summary>
		private void setExpandedHeight()
		{
			expandedHeight = contentPanelExpandedHeight + captionBar.Height;
		}

		private void switchCollapsedState(bool isCollapsed, bool sendEvent)
		{
			if (isCollapsed)
			{
				// If the caption has never been resized, expandedHeight is still 0, so the current
				// Height is taken as the height to restore on expand.
				if (expandedHeight == 0)
				{
					expandedHeight = Height;
				}

				// For example, a caption of 24 with 2 pixels of padding top and bottom gives 28.
				Size = new Size(Width, captionBar.Height + Padding.Vertical);
			}
			else
			{
				Size = new Size(Width, expandedHeight);
			}

			this.isCollapsed = isCollapsed;

			if (sendEvent)
			{
				OnCollapsedChanged();
			}
		}

		private void OnCollapsedChanged()
		{
			CallHelper.Call(CollapsedChanged, this);
		}

		private void captionBar_SkinApplied(object sender, EventArgs e)
		{
			arrangeControls();
			// The caption takes the size of its skin's normal background image. MinimumSize then
			// keeps the panel at least as tall as the caption.
			captionBar.Size = ResourceManager.GetResourceSize(captionBar.SimpleButtonStyle.NormalBackgroundImage);
			MinimumSize = new Size(0, captionBar.Height);
		}

		private void addContentPanel()
		{
			Controls.Add(contentPanel);
			arrangeControls();
		}

		private void removeContentPanel()
		{
			// The panel is removed from the spring layout first, so no constraint refers to a
			// control that is no longer a child.
			springLayout.RemoveLayoutControl(contentPanel);
			Controls.Remove(contentPanel);
			contentPanel = null;
		}
	}
}

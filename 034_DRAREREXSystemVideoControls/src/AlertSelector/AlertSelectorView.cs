/*
 * Hosts alert thumbnails in a scroll panel and turns their input into the view's own events. The
 * panel is pinned to this widget's top, left and right edges by a spring layout. Its bottom edge
 * is left unconstrained. Insert places a thumbnail and subscribes to its click, mouse enter, mouse
 * leave and viewport-size events. These raise AlertSelected, AlertPreviewPlay, AlertPreviewStop
 * and ViewportSizeChanged. Remove unsubscribes, takes the thumbnail out and disposes it, while
 * Move only reorders it.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.System.Video.Controls.AlertSelector
{
	public class AlertSelectorView : Widget, IAlertSelectorView
	{
		public const string SCROLL_PANEL_SKIN_ID = "{79EC0E7D-E520-4532-A89E-46DFF587638A}";

		public DetectorTypeImageKeys DetectorImageKeys { get; set; }

		readonly IScrollPanel _controlToolbar;
		readonly IUIControlsFactory _controlsFactory;
		readonly SpringLayout _springLayout;

		#region .ctor

		public AlertSelectorView(string skinId, string controlPanelSkinId, IUIControlsFactory controlsFactory, IGraphicControlRenderer renderer) :
			base(skinId, renderer, controlsFactory.LayerFactory)
		{
			_controlsFactory = Guard.ArgumentNotNull(controlsFactory, "controlsFactory");
			DetectorImageKeys = new DetectorTypeImageKeys();
			_springLayout = new SpringLayout();

			Layout = _springLayout;

			// The panel must exist before the constraints below can reference it.
			_controlToolbar = _controlsFactory.CreateScrollPanelWithBar(SCROLL_PANEL_SKIN_ID);

			#region Binding

			_springLayout.SetConstraint(Edge.Top, _controlToolbar, 0, Edge.Top, this);
			_springLayout.SetConstraint(Edge.Left, _controlToolbar, 0, Edge.Left, this);
			_springLayout.SetConstraint(Edge.Right, _controlToolbar, 0, Edge.Right, this);
			Controls.Add(_controlToolbar);

			#endregion

			IsFocusable = false;
		}

		#endregion .ctor   

		#region IAlertsSelectorView members

		public event EventHandler<ViewportSizeChangedEventArgs> ViewportSizeChanged;

		public event DataEventHandler<IAlertThumbnail> AlertSelected;

		public event DataEventHandler<IAlertThumbnail> AlertPreviewPlay;

		public event DataEventHandler<IAlertThumbnail> AlertPreviewStop;

		/// <summary>
		/// Delegates to the panel, so the count reflects whatever the panel holds, not a separate
		/// tally kept here.
		/// </summary>
		public int Count
		{
			get
			{
				return _controlToolbar.Count;
			}
		}

		/// <summary>
		/// Handlers are attached with +=, so inserting the same thumbnail twice attaches each
		/// handler twice. Each view event then fires twice per source event.
		/// </summary>
		public void Insert(IAlertThumbnail alertThumbnail, int index)
		{
			_controlToolbar.Insert(index, alertThumbnail);

			alertThumbnail.Click += thumbnail_Click;
			alertThumbnail.MouseEnter += thumbnail_MouseEnter;
			alertThumbnail.MouseLeave += thumbnail_MouseLeave;
			alertThumbnail.ViewportSizeChanged += thumbnail_ViewportSizeChanged;
		}

		/// <summary>
		/// Handlers are detached before the panel removal and disposal, so the disposed thumbnail
		/// no longer calls into this view. Callers must not reuse it afterwards.
		/// </summary>
		public void Remove(IAlertThumbnail alertThumbnail)
		{
			alertThumbnail.Click -= thumbnail_Click;
			alertThumbnail.MouseEnter -= thumbnail_MouseEnter;
			alertThumbnail.MouseLeave -= thumbnail_MouseLeave;
			alertThumbnail.ViewportSizeChanged -= thumbnail_ViewportSizeChanged;

			_controlToolbar.Remove(alertThumbnail);
			alertThumbnail.Dispose();
		}

		/// <summary>
		/// Subscriptions are untouched, so a moved thumbnail keeps raising events as before.
		/// </summary>
		public void Move(IAlertThumbnail alertThumbnail, int index)
		{
			_controlToolbar.Move(index, alertThumbnail);
		}

		#endregion

		#region Private

		private void onAlertSelected(IAlertThumbnail alertThumbnail)
		{
			// Raising is skipped when nobody subscribes; the same null check guards the other
			// three raisers.
			if (AlertSelected != null)
			{
				AlertSelected(this, new DataEventArgs<IAlertThumbnail>(alertThumbnail));
			}
		}

		private void onViewportSizeChanged(int viewportId, global::System.Drawing.Size newSize)
		{
			if (ViewportSizeChanged != null)
			{
				ViewportSizeChanged(this, new ViewportSizeChangedEventArgs(viewportId, newSize));
			}
		}

		private void onAlertPreviewPlay(IAlertThumbnail alertThumbnail)
		{
			if (AlertPreviewPlay != null)
			{
				AlertPreviewPlay(this, new DataEventArgs<IAlertThumbnail>(alertThumbnail));
			}
		}

		private void onAlertPreviewStop(IAlertThumbnail alertThumbnail)
		{
			if (AlertPreviewStop != null)
			{
				AlertPreviewStop(this, new DataEventArgs<IAlertThumbnail>(alertThumbnail));
			}
		}

		/// <summary>
		/// Only the viewport id and new size are forwarded. The event is re-raised with this view
		/// as sender, not the thumbnail.
		/// </summary>
		void thumbnail_ViewportSizeChanged(object sender, ViewportSizeChangedEventArgs e)
		{
			onViewportSizeChanged(e.ViewportId, e.NewSize);
		}

		/// <summary>
		/// The cast relies on the sender being the thumbnail itself, as subscribed in Insert.
		/// </summary>
		private void thumbnail_MouseEnter(object sender, EventArgs e)
		{
			onAlertPreviewPlay((IAlertThumbnail)sender);
		}

		private void thumbnail_MouseLeave(object sender, EventArgs e)
		{
			onAlertPreviewStop((IAlertThumbnail)sender);
		}

		private void thumbnail_Click(object sender, EventArgs e)
		{
			onAlertSelected((IAlertThumbnail)sender);
		}

		#endregion
	}
}

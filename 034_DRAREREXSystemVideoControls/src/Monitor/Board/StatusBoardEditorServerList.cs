/*
 * Shows a vertical list of server names, one fixed-height row control each, inside a single-column
 * panel that fills this widget. UpdateServerList disposes all old rows before it builds new ones,
 * and it sets a zebra flag on every second row. Each row's remove request is passed on through
 * ServerRemoveRequested with the server name. Row width follows the panel's client width at
 * construction, on skin changes, on resize and on each list update, while row height stays at
 * SERVER_ELEMENT_HEIGHT.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ControlToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.Widget;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	public class StatusBoardEditorServerList : Widget, IStatusBoardEditorServerList
	{
		#region Constants

		/// <summary>
		/// Height of each server row and of the panel's slot for each control.
		/// </summary>
		public const int SERVER_ELEMENT_HEIGHT = 26;

		#endregion

		#region Construction and destruction

		public StatusBoardEditorServerList(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
			: base(renderer, controlsFactory.LayerFactory)
		{
			_controlsFactory = controlsFactory;
			// The constraints below pin all four panel edges to this widget with zero offset, so
			// the panel fills it.
			Layout = _layout = new SpringLayout();

			_panel = _controlsFactory.CreateControlPanel();
			_panel.IsMultipleColumnsSupported = false;
			_panel.SkinApplied += panel_SkinApplied;
			_panel.SizeChanged += panel_SizeChanged;
			// The first slot size uses the panel's current client width; panel_SizeChanged and
			// panel_SkinApplied set it again when that width changes.
			_panel.ControlSize = new Size(_panel.ClientSize.Width, SERVER_ELEMENT_HEIGHT);
			Controls.Add(_panel);

			_layout.SetConstraint(Edge.Top, _panel, 0, Edge.Top, this);
			_layout.SetConstraint(Edge.Left, _panel, 0, Edge.Left, this);
			_layout.SetConstraint(Edge.Right, _panel, 0, Edge.Right, this);
			_layout.SetConstraint(Edge.Bottom, _panel, 0, Edge.Bottom, this);
		}

		#endregion

		#region Event handlers

		private void panel_SkinApplied(object sender, EventArgs e)
		{
			_panel.ControlSize = new Size(_panel.ClientSize.Width, SERVER_ELEMENT_HEIGHT);
		}

		#endregion

		#region Implementation of IStatusBoardEditorServerList

		public event DataEventHandler<string> ServerRemoveRequested;

		public void UpdateServerList(IEnumerable<string> serverList)
		{
			foreach (var serverControl in _serverControls)
			{
				// Unsubscribing before Dispose stops the old rows from calling back into this
				// list.
				serverControl.ServerRemoveRequested -= serverControl_ServerRemoveRequested;
				serverControl.Dispose();
			}
			_serverControls.Clear();
			// The panel's children are cleared as well, because each row was added both to
			// _serverControls and to the panel.
			_panel.Controls.Clear();

			int i = 0;
			foreach (string serverName in serverList)
			{
				int odd;
				i++;
				// i starts at 1, so odd is 1 for the first row and 0 for the second: rows 2, 4, 6
				// and so on get zebra set to true.
				Math.DivRem(i, 2, out odd);
				bool zebra = (odd == 0);
				var serverControl = new StatusBoardEditorServer(serverName, _controlsFactory.CreateGraphicControlRenderer(), _controlsFactory, zebra);
				serverControl.ServerRemoveRequested += serverControl_ServerRemoveRequested;
				_serverControls.Add(serverControl);
				_panel.Controls.Add(serverControl);

				serverControl.Size = new Size(_panel.ClientSize.Width, SERVER_ELEMENT_HEIGHT);
			}
			_panel.ControlSize = new Size(_panel.ClientSize.Width, SERVER_ELEMENT_HEIGHT);
		}

		#endregion

		#region Helpers

		private void panel_SizeChanged(object sender, EventArgs e)
		{
			foreach (ILayoutableControl control in _panel.Controls)
			{
				control.Size = new Size(_panel.ClientSize.Width, SERVER_ELEMENT_HEIGHT);
			}
			// The Y offset is negated: a panel at location (0, -52) gives a visible area of (0,
			// 52, width, height).
			_panel.ParentVisibleArea = new Rectangle(_panel.Location.X, -_panel.Location.Y,
				_panel.ClientSize.Width, _panel.ClientSize.Height);
		}

		private void serverControl_ServerRemoveRequested(object sender, DataEventArgs<string> e)
		{
			onServerRemoveRequested(e.Data);
		}

		private void onServerRemoveRequested(string serverName)
		{
			// Copying the delegate to a local means a handler that unsubscribes between the null
			// check and the call cannot cause a null invocation.
			var handlers = ServerRemoveRequested;
			if (handlers != null)
			{
				handlers(this, new DataEventArgs<string>(serverName));
			}
		}

		#endregion

		#region Fields

		private readonly IGraphicControlsFactory _controlsFactory;
		private readonly SpringLayout _layout;
		private readonly IControlPanel _panel;
		private readonly IList<StatusBoardEditorServer> _serverControls = new List<StatusBoardEditorServer>();

		#endregion
	}
}

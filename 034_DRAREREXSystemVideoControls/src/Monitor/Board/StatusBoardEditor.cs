/*
 * Builds the custom-parameters panel of a status board editor and a row widget for its server
 * list. The editor creates a list of selected servers, an add control whose filter dropdown offers
 * available servers, a caption, and two toggle buttons for "show all" versus "show only problem
 * servers", then pins them with spring constraints. Callers push data through SetServerList, which
 * refills the list and filter options and raises the panel's minimal height to fit. User actions
 * flow back out as text-carrying events: ServersAddRequested, ServerRemoved and
 * ServerFilterRequestChanged. Each BaseBoardListItem shows one item with a remove button, shades
 * alternate rows, and reports removal through RemoveItemRequested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Label;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Boards;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	public class StatusBoardEditor : BaseBoardEditor, IStatusBoardEditor
	{
		public const string RADIO_BUTTON_SKIN_ID = "{AED55861-2E6B-40F5-9F86-103BF30916C4}";
		#region Private fields
		/// <summary>
		/// Height of the panel's fixed parts before any server rows are counted;
		/// recalculateNeededSize adds the list height on top of it.
		/// </summary>
		private const int MINIMAL_STATUS_BOARD_PARAMS_HEIGHT = 150;
		/// <summary>
		/// Height of one server row, also used for the add control's height.
		/// </summary>
		public const int SERVER_FILTER_ITEM_HEIGHT = 26;
		private IBaseBoardList _serverListEditor;
		private IBaseBoardAddButton _addServersControl;
		private ILabel _selectedServersDescription;
		private IToggleButton _showAllServersCheckBox;
		private IToggleButton _showOnlyProblemServersCheckBox;
		#endregion
		#region Constructors
		public StatusBoardEditor(IGraphicControlRenderer renderer, IUIControlsFactory controlsFactory)
		: base(renderer, controlsFactory)
		{
			// Controls must exist before setConstraints runs, because every constraint refers to
			// these fields.
			createServerListControls(controlsFactory);

			setConstraints();

			// Starting height for an empty list; SetServerList raises it once rows are known.
			CustomParamsMinimalHeight = MINIMAL_STATUS_BOARD_PARAMS_HEIGHT;

			BoardTitle = StringResources.StatusBoardEditor_Title;
		}
		#endregion
		#region Public properties
		public bool ShowOnlyProblemServers
		{
			get
			{
				return _showOnlyProblemServersCheckBox.IsToggleOn;
			}

			// Sets both buttons on each write so the pair acts like radio buttons, with exactly
			// one pressed.
			set
			{
				_showOnlyProblemServersCheckBox.State = value ? ButtonState.Pressed : ButtonState.Unchecked;
				_showAllServersCheckBox.State = value ? ButtonState.Unchecked : ButtonState.Pressed;
			}
		}
		#endregion
		#region Public methods
		public event DataEventHandler<string> ServersAddRequested;
		public event DataEventHandler<string> ServerRemoved;
		/// <summary>
		/// Has no backing field here; subscriptions are forwarded straight to the add control's
		/// FilterTextChanged event.
		/// </summary>
		public event DataEventHandler<string> ServerFilterRequestChanged
		{
			add { _addServersControl.FilterTextChanged += value; }
			remove { _addServersControl.FilterTextChanged -= value; }
		}

		/// <summary>
		/// Replaces the selected list, then rebuilds the dropdown. The height is recalculated from
		/// the selected count, not the available count.
		/// </summary>
		public void SetServerList(IEnumerable<Tuple<string, string>> availableServers, IEnumerable<Tuple<string, string>> selectedServers, bool selectFirst)
		{
			var items = selectedServers.Select(x => new ItemDescription(x.Item2, x.Item1)).ToList();

			_serverListEditor.UpdateItemsList(items);

			fillAvailableServerList(availableServers, selectFirst);

			recalculateNeededSize(items.Count);
		}
		#endregion
		#region Private methods
		#region Creating controls
		private void createServerListControls(IGraphicControlsFactory controlsFactory)
		{
			_serverListEditor = new BaseBoardList(controlsFactory.CreateGraphicControlRenderer(), controlsFactory);
			_serverListEditor.ItemRemoved += serverListEditor_ItemRemoved;
			CustomParamsContainer.Controls.Add(_serverListEditor);

			_addServersControl = new BaseBoardListAddButton(false, controlsFactory.CreateGraphicControlRenderer(), controlsFactory);
			_addServersControl.AddItemRequested += addServersControl_AddItemRequested;
			_addServersControl.Size = new global::System.Drawing.Size(0, SERVER_FILTER_ITEM_HEIGHT);
			CustomParamsContainer.Controls.Add(_addServersControl);

			_selectedServersDescription = controlsFactory.CreateLabel(NAME_DESCRIPTION_SKIN_ID);
			_selectedServersDescription.Text = StringResources.StatusBoardEditor_SelectedServers;
			CustomParamsContainer.Controls.Add(_selectedServersDescription);

			_showAllServersCheckBox = controlsFactory.CreateLayerToggleButton(RADIO_BUTTON_SKIN_ID);
			_showAllServersCheckBox.IsToggleOn = true;
			_showAllServersCheckBox.AutoSize = true;
			_showAllServersCheckBox.Text = StringResources.StatusBoardEditor_ViewType_ShowAll;
			_showAllServersCheckBox.CheckedChanged += showAllServersCheckBox_CheckedChanged;
			CustomParamsContainer.Controls.Add(_showAllServersCheckBox);
			
			_showOnlyProblemServersCheckBox = controlsFactory.CreateLayerToggleButton(RADIO_BUTTON_SKIN_ID);
			_showOnlyProblemServersCheckBox.IsToggleOn = false;
			_showOnlyProblemServersCheckBox.AutoSize = true;
			_showOnlyProblemServersCheckBox.Text = StringResources.StatusBoardEditor_ViewType_ShowOnlyProblem;
			_showOnlyProblemServersCheckBox.CheckedChanged += showOnlyProblemServersCheckBox_CheckedChanged;
			CustomParamsContainer.Controls.Add(_showOnlyProblemServersCheckBox);

		}
		#endregion

		#region Layout
		/// <summary>
		/// Builds a vertical stack from the bottom up. The problem toggle sits 5 above the
		/// container bottom, show-all sits 2 above it, and the add control sits 4 above that. The
		/// list stretches from the caption down to the add control, so only the list absorbs extra
		/// height.
		/// </summary>
		private void setConstraints()
		{
			CustomParamsLayout.SetConstraint(Edge.Top, _selectedServersDescription, 5, Edge.Bottom, HidePanelCheckBox);
			CustomParamsLayout.SetConstraint(Edge.Left, _selectedServersDescription, -2, Edge.Left, HidePanelCheckBox);
			
			CustomParamsLayout.SetConstraint(Edge.Top, _serverListEditor, 2, Edge.Bottom, _selectedServersDescription);
			// Stops 21 short of the editor's right edge; the add control below uses 20.
			CustomParamsLayout.SetConstraint(Edge.Right, _serverListEditor, -21, Edge.Right, this);
			CustomParamsLayout.SetConstraint(Edge.Left, _serverListEditor, 0, Edge.Left, HidePanelCheckBox);
			CustomParamsLayout.SetConstraint(Edge.Bottom, _serverListEditor, 0, Edge.Top, _addServersControl);

			CustomParamsLayout.SetConstraint(Edge.Bottom, _addServersControl, -4, Edge.Top, _showAllServersCheckBox);
			CustomParamsLayout.SetConstraint(Edge.Right, _addServersControl, -20, Edge.Right, this);
			CustomParamsLayout.SetConstraint(Edge.Left, _addServersControl, -2, Edge.Left, _serverListEditor);

			CustomParamsLayout.SetConstraint(Edge.Bottom, _showOnlyProblemServersCheckBox, -5, Edge.Bottom, CustomParamsContainer);
			CustomParamsLayout.SetConstraint(Edge.Left, _showOnlyProblemServersCheckBox, 0, Edge.Left, HidePanelCheckBox);
			CustomParamsLayout.SetConstraint(Edge.Bottom, _showAllServersCheckBox, -2, Edge.Top, _showOnlyProblemServersCheckBox);
			CustomParamsLayout.SetConstraint(Edge.Left, _showAllServersCheckBox, 0, Edge.Left, HidePanelCheckBox);
		}
		#endregion
		/// <summary>
		/// Builds the filter dropdown from (key, text) pairs keyed by Item1. Dictionary.Add throws
		/// on a repeated Item1, or on an Item1 equal to the "all servers" string.
		/// </summary>
		private void fillAvailableServerList(IEnumerable<Tuple<string, string>> availableServers, bool selectFirst)
		{
			// With no servers the dropdown gets no options, and the method returns before
			// IsEnabled is touched.
			if (!availableServers.Any())
			{
				_addServersControl.SetFilterOptions(new Dictionary<object, string>());
				return;
			}
			_addServersControl.IsEnabled = true;
			// Seeds an aggregate "all servers" entry whose key and text are the same localized
			// string.
			var dic = new Dictionary<object, string>
			{
				{ StringResources.StatusBoardEditor_AllServers, StringResources.StatusBoardEditor_AllServers }
			};
			foreach (var server in availableServers)
			{
				dic.Add(server.Item1, server.Item2);
			}
			// Drops the aggregate entry when only one server was added. For example, one server
			// gives 2 entries and the aggregate is removed; two servers give 3 entries and it
			// stays.
			if (dic.Count <= 2)
			{
				dic.Remove(StringResources.StatusBoardEditor_AllServers);
			}
			_addServersControl.SetFilterOptions(dic);

			// Takes the first entry the dictionary enumerates. The dictionary is never empty here,
			// because an empty input returned earlier.
			if (selectFirst)
			{
				_addServersControl.FilterText = dic.FirstOrDefault().Value;
			}
		}

		/// <summary>
		/// Adds 10 padding plus one row per selected server. For example, 3 servers give 10 + 3 *
		/// 26 = 88, so the minimum becomes 150 + 88 = 238.
		/// </summary>
		private void recalculateNeededSize(int selectedServersCount)
		{
			var serverListHeight = 10 + selectedServersCount * SERVER_FILTER_ITEM_HEIGHT;
			CustomParamsMinimalHeight = MINIMAL_STATUS_BOARD_PARAMS_HEIGHT + serverListHeight;
		}

		/// <summary>
		/// Either toggle's change goes through the property setter, which resets both buttons.
		/// </summary>
		private void showOnlyProblemServersCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			ShowOnlyProblemServers = true;
		}

		private void showAllServersCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			ShowOnlyProblemServers = false;
		}

		/// <summary>
		/// Passes on only the item's text, not the item itself.
		/// </summary>
		private void addServersControl_AddItemRequested(object sender, DataEventArgs<IItem> e)
		{
			CallHelper.Call(this, ServersAddRequested, e.Data.Text);
		}

		/// <summary>
		/// Passes on only the text of the removed item.
		/// </summary>
		private void serverListEditor_ItemRemoved(object sender, DataEventArgs<IItem> e)
		{
			CallHelper.Call(this, ServerRemoved, e.Data.Text);
		}
		#endregion
	}

	/// <summary>
	/// One row of a board list, showing an item's text with a remove button. All parts are placed
	/// on the video elements layer.
	/// </summary>
	public class BaseBoardListItem : DRAREREX.Framework.UI.GraphicControls.Widget.Widget
	{
		private readonly Framework.UI.Contracts.GraphicControls.Button.ISimpleButton _removeButton;
		/// <summary>
		/// Stored so the shading can be applied later, once the skin exists.
		/// </summary>
		private bool _isOdd;
		public BaseBoardListItem(Framework.UI.Contracts.IItem item, Framework.UI.Contracts.GraphicControls.IGraphicControlRenderer renderer, Framework.UI.Contracts.Factories.IGraphicControlsFactory controlsFactory)
			: base(renderer, controlsFactory.LayerFactory)
		{
			Item = item;

			Framework.UI.Contracts.GraphicControls.Label.ILabel label = controlsFactory.CreateLabel("{1FBE13B6-55D7-412A-A609-D593CE7035FF}");
			label.Text = item.Text;
			label.PossibleLayers = new List<Framework.UI.Contracts.GraphicControls.IGraphicControlLayer> { controlsFactory.LayerFactory.GetVideoElementsLayer() };
			Controls.Add(label);

			_removeButton = controlsFactory.CreateSimpleButton("{3567BC91-A433-4020-94D4-8065E40011FC}");
			_removeButton.Click += removeButton_Click;
			_removeButton.ToolTipInfo.Title = Framework.UI.LocalizableResources.StringResources.StatusBoardEditor_RemoveServerTooltip;
			_removeButton.PossibleLayers = new List<Framework.UI.Contracts.GraphicControls.IGraphicControlLayer> { controlsFactory.LayerFactory.GetVideoElementsLayer() };
			Controls.Add(_removeButton);

			// Indents the label 10 from the left and ends it at the button's left edge. The button
			// sits 10 from the right, and both are vertically centred.
			Framework.UI.Layouts.SpringLayout layout = new Framework.UI.Layouts.SpringLayout();
			Layout = layout;
			layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.VerticalCenter, label, 0, Framework.UI.Contracts.LayoutManager.Edge.VerticalCenter, this);
			layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Left, label, 10, Framework.UI.Contracts.LayoutManager.Edge.Left, this);
			layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Right, label, 0, Framework.UI.Contracts.LayoutManager.Edge.Left, _removeButton);
			layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.Right, _removeButton, -10, Framework.UI.Contracts.LayoutManager.Edge.Right, this);
			layout.SetConstraint(Framework.UI.Contracts.LayoutManager.Edge.VerticalCenter, _removeButton, 0, Framework.UI.Contracts.LayoutManager.Edge.VerticalCenter, this);

			Layer = controlsFactory.LayerFactory.GetVideoElementsLayer();
			PossibleLayers = new List<Framework.UI.Contracts.GraphicControls.IGraphicControlLayer> { controlsFactory.LayerFactory.GetVideoElementsLayer() };
		}

		public Framework.UI.Contracts.IItem Item { get; private set; }

		/// <summary>
		/// Write-only. Alpha is applied at once only after the skin is applied; otherwise
		/// OnSkinApplied applies it, so a value set early is not lost.
		/// </summary>
		public bool IsOdd
		{
			set
			{
				_isOdd = value;
				if (WasSkinApplied)
				{
					setBackgroundAlpha();
				}
			}
		}

		private void setBackgroundAlpha()
		{
			// Odd rows are drawn at 200 of 255 opacity, so alternate rows differ.
			BackgroundAlpha = (byte)(_isOdd ? 200 : 255);
		}

		protected override void OnSkinApplied()
		{
			// Reapplies the shading after the base skin is applied, so skinning does not overwrite
			// it.
			base.OnSkinApplied();

			setBackgroundAlpha();
		}

		public event DRAREREX.Framework.Utility.DataEventHandler<Framework.UI.Contracts.IItem> RemoveItemRequested;

		private void removeButton_Click(object sender, EventArgs e)
		{
			// Sends the whole item, unlike the editor's events, which send only text.
			DRAREREX.Framework.Utility.CallHelper.Call(this, RemoveItemRequested, Item);
		}
	}
}

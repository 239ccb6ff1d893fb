/*
 * Builds one row of the board's event filter list: an editable combobox holding the filter text,
 * with a delete button beside it, placed by a spring layout. User actions become two events that
 * carry this element, so an owner of many rows can tell which row changed or asked to be removed.
 * The owner fills the dropdown through SetFilterOptions and reads or sets the text through Filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Combobox;
using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Layouts;
using DRAREREX.Framework.UI.GraphicControls.Combobox;
using DRAREREX.Framework.UI.GraphicControls.Widget;

namespace DRAREREX.System.Video.Controls.Monitor.Board
{
	public class EventFilterElement : Widget, IEventFilterElement
	{
		protected readonly ICombobox FilterBox;
		private readonly ISimpleButton _deleteElementButton;

		public const string REMOVE_FILTER_BUTTON_SKIN_ID = "{BC7D620B-BBD3-4E2D-9A74-58DC163A45FF}";
		public event DataEventHandler<IEventFilterElement> DeleteRequested;
		public event DataEventHandler<Pair<IEventFilterElement, string>> FilterTextChanged;

		public string Filter
		{
			get
			{
				return FilterBox.Text;
			}
			set
			{
				FilterBox.InitializeText(value);
			}
		}

		public EventFilterElement(IGraphicControlRenderer renderer, IGraphicControlsFactory controlsFactory)
			: base(renderer, controlsFactory.LayerFactory)
		{
			FilterBox = new Combobox(controlsFactory.CreateGraphicControlRenderer(), controlsFactory, true);
			// Width 0 is only a starting value, because the spring constraints set below stretch
			// the box to fit.
			FilterBox.Size = new Size(0, 26);
			FilterBox.TextChanged += filterTextBox_TextChanged;
			FilterBox.PossibleLayers = new List<IGraphicControlLayer> {
				controlsFactory.LayerFactory.GetVideoElementsLayer()
			};
			// The combobox's own remove request and the delete button both go to the same handler,
			// so either one raises DeleteRequested.
			FilterBox.RemoveRequested += deleteElementButton_Click;
			FilterBox.IsItemRemovable = false;
			Controls.Add(FilterBox);

			_deleteElementButton = controlsFactory.CreateSimpleButton(REMOVE_FILTER_BUTTON_SKIN_ID);
			_deleteElementButton.Click += deleteElementButton_Click;
			_deleteElementButton.PossibleLayers = new List<IGraphicControlLayer> {
				controlsFactory.LayerFactory.GetVideoElementsLayer()
			};
			Controls.Add(_deleteElementButton);

			SpringLayout layout = new SpringLayout();
			Layout = layout;
			// The constraints refer to both the combobox and the button, so they can only be set
			// after both children exist.
			setConstraints(layout);

			Layer = controlsFactory.LayerFactory.GetVideoElementsLayer();
			PossibleLayers = new List<IGraphicControlLayer> {
				controlsFactory.LayerFactory.GetVideoElementsLayer()
			};
		}

		public void SetFilterOptions(IEnumerable<IEventFilter> filterOptions)
		{
			// Keys are the filter objects and values are their names. Dictionary.Add throws if two
			// options are equal keys.
			IDictionary<object, string> dict = new Dictionary<object, string>();

			foreach(var eventFilter in filterOptions)
			{
				dict.Add(eventFilter, eventFilter.Name);
			}

			FilterBox.UpdateComboboxItems(dict);
		}

		private void setConstraints(SpringLayout layout)
		{
			//right button
			layout.SetConstraint(Edge.VerticalCenter, _deleteElementButton, -1, Edge.VerticalCenter, FilterBox);
			// The button keeps 5 pixels from the element's right edge and is centred on the
			// combobox, 1 pixel higher.
			layout.SetConstraint(Edge.Right, _deleteElementButton, -5, Edge.Right, this);

			//filter combobox
			layout.SetConstraint(Edge.Top, FilterBox, 0, Edge.Top, this);
			// The combobox is pinned to the top, starts 5 pixels in from the left and ends 2
			// pixels before the button. For a 200-pixel element and a 20-pixel button, its width
			// is 200 - 5 - 20 - 2 - 5 = 168.
			layout.SetConstraint(Edge.Right, FilterBox, -2, Edge.Left, _deleteElementButton);
			layout.SetConstraint(Edge.Left, FilterBox, 5, Edge.Left, this);
		}

		private void deleteElementButton_Click(object sender, EventArgs e)
		{
			onDeleteRequested(this);
		}

		private void filterTextBox_TextChanged(object sender, EventArgs e)
		{
			onFilterTextChanged(FilterBox.Text);
		}

		private void onDeleteRequested(IEventFilterElement elementToDelete)
		{
			CallHelper.Call(DeleteRequested, this, elementToDelete);
		}

		private void onFilterTextChanged(string newText)
		{
			CallHelper.Call(FilterTextChanged, this, new Pair<IEventFilterElement, string>(this, newText));
		}
	}
}

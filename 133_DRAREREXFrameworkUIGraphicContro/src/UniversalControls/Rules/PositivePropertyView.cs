/*
 * Edits one of the two rule lists that the parent view holds. Rules picks the positive or the
 * negative list according to IsPositive, and an added rule is inserted into that list before the
 * base class handles the rest. Create builds a header label and an add button inside a box layout,
 * and that same layout is returned as PropertiesLayout. The add menu's items, the action
 * properties and drag-and-drop receiving are all delegated to MacroRulesView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Layouts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	[Caption("Rules_DoIf")]
	public class PositivePropertyView : BaseRulePropertyView, IMacroRules, IDragReceiver
	{
		public virtual List<GuiMacroRule> Rules
		{
			get
			{
				// ParentView must implement IPositiveAndNegativeChildRules; the `as` cast yields
				// null otherwise, and the next line then dereferences it.
				var parent = ParentView as IPositiveAndNegativeChildRules;
				return IsPositive ? parent.GetPositiveRules() : parent.GetNegativeRules();
			}
		}

		/// <summary>
		/// Zero means AddIndex is used directly as the index into Rules.
		/// </summary>
		public int StartIndex => 0;

		protected virtual bool IsPositive => true;

		protected override void FillProperties()
		{
			base.FillProperties();

			MacroRulesView.AddActionsProperties(this);
		}

		readonly BoxLayout _layout = new BoxLayout();
		protected override void Create()
		{
			base.Create();

			Padding = new Padding(8, 8, 20, 8);

			var header = new Label(CaptionAttribute.GetCaption(GetType())) { Margin = new Padding(0, 0, 0, 8) };
			_layout.Items.Add(header);

			AddPropertyButton = new Button("Rules.ParamBack2", false, true);
			AddPropertyButton.SetIcon("Rules.AddItemMidi");
			AddPropertyButton.FixedSize = new Size(0, AddPropertyButton.MinimumSize.Height + 7);
			AddPropertyButton.Padding = new Padding(0, 0, 0, 3);
			AddPropertyButton.Margin = new Padding(0, 0, 14, 0);
			_layout.Items.Add(AddPropertyButton);
			Layout = _layout;
		}

		protected override Button CreateFloatingAddButton()
		{
			FloatingAddButton = new Button("Rules.AddItemMidi", false, false, false) { Margin = new Padding(0, 0, 4, 0) };
			return FloatingAddButton;
		}

		protected override Layout PropertiesLayout => _layout;

		protected override void CreateRequiredParameters()
		{
			base.CreateRequiredParameters();

			if (DataSource != null)
			{
				// Without a data source no property views are built; otherwise there is one view
				// per existing rule, made from that rule's runtime type.
				CreateGenericProperties(Rules.Select(r => r.GetType()));
			}
		}

		protected override void OnAddParameter(object sender, EventArgs e)
		{
			// The new rule goes into the shared list before the base handler runs, so base
			// processing sees the list with the rule already in place.
			Rules.Insert(AddIndex - StartIndex, CreateRuleObject((sender as IItem).Data as Type));
			base.OnAddParameter(sender, e);
		}

		#region IDragReceiver Members

		public ReceiveOptions GetReceiveOptions(Point position)
		{
			int insertPosition = GetInsertPosition(position);
			var items = PropertyControls().ToArray();
			// When the insert position is past the last property control, the marker sits at the
			// add button instead; for example, with 3 controls and insertPosition 3 the add
			// button's top is used.
			int top = insertPosition < items.Length ? items[insertPosition].Bounds.Top : AddPropertyButton.Bounds.Top;
			return new ReceiveOptions
			{
				CanReceive = true,
				ReceiveMarkerBounds = new Rectangle(this.ClientPointToRoot(new Point(2, top - 6)), new Size(Width - 38, 16))
			};
		}

		public void Receive(Point position, GraphicControl source)
		{
			MacroRulesView.Receive(this, position, source);
		}

		#endregion

		protected override bool AddButtonVisible => true;

		/// <summary>
		/// The menu keeps its parent menus visible and sizes itself to the item tree.
		/// </summary>
		protected override PopupMenu CreateMenu()
		{
			var menu = new PopupMenu(new ItemTreeView(false, "Button.ItemsBackground") { AutoSize = true, HandleNavigationButtons = false });
			menu.AutoSize = true;
			menu.HideParents = false;
			return menu;
		}

		protected override List<IItem> CreateItems()
		{
			return MacroRulesView.CreateActionsItems();
		}
	}
}

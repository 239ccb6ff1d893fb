/*
 * Builds a list item with three controls in a row: the shared check box, an allow-edit check box
 * and a timezone combo box filled from the constructor's array. Both extra controls are enabled
 * only while the shared box is checked, and changes in any of the three go to CallCheckedChanged.
 * Layout places them in equal-width columns.
 */
using DRAREREX.Framework.UI.Layouts;
using System;
using System.Linq;
using System.Windows.Forms;
using garvito.ngp.BusinessLayer;
using garvito.ngp.BusinessLayer.Global;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
	public class SharedLayoutMenuItem : ListItem
	{
		private const int _xPadding = 8;
		protected Button ItemAllowEdit;
		protected ComboBox ItemTZBox;

		#region Properties
		public bool IsSharedChecked
		{
			get { return IsSelected; }
			set { IsSelected = value; }
		}

		public bool IsAllowEditChecked
		{
			get { return ItemAllowEdit.IsChecked; }
			set { ItemAllowEdit.IsChecked = value; }
		}

		public Timezone SelectedTZ
		{
			get
			{
				return ItemTZBox.SelectedData as Timezone;
			}
			set
			{
				// With no entries nothing changes; otherwise null selects the blank entry, and a
				// timezone whose short name is absent makes First throw.
				if (ItemTZBox.Items.Count > 0)
					ItemTZBox.Selected = ItemTZBox.Items.AllItems().First(i => i.Text == (value?.Name.Short ?? string.Empty));
			}
		}


		public Button AllowEditPanel
		{
			get
			{
				return ItemAllowEdit;
			}
		}

		public ComboBox TZBoxPanel
		{
			get
			{
				return ItemTZBox;
			}
		}
		#endregion Properties

		/// <summary>
		/// ItemTZBox must already exist from CreateItemButton here. An empty array returns early,
		/// leaving the combo empty and disabled; otherwise a blank entry with null data is selected
		/// first, so SelectedTZ starts as null.
		/// </summary>
		public SharedLayoutMenuItem(Timezone[] tzs) : base(false)
		{
			if (tzs.Length == 0)
				return;

			ItemTZBox.Items.Clear();
			ItemTZBox.Items.Add(new ItemDescription()
			{
				Text = string.Empty,
				Data = null
			});

			foreach (var tz in tzs)
			{
				ItemTZBox.Items.Add(new ItemDescription()
				{
					Text = tz.Name.Short,
					Data = tz
				});
			}
			ItemTZBox.Selected = ItemTZBox.Items.AllItems().FirstOrDefault();
		}

		protected override void CreateItemButton()
		{
			ItemButton = new CheckBox();
			ItemButton.Padding = new Padding(_xPadding, 0, _xPadding, 0);
			ItemButton.SetTextStyle(new Padding(_xPadding, 0, 0, 0));
			ItemButton.CheckedChanged += CallCheckedChanged;
			ItemButton.CheckedChanged += (s, e) =>
			{
				// The chained assignment follows the shared state for both controls; the next line
				// then keeps the combo disabled while it has no entries.
				ItemTZBox.IsEnabled = ItemAllowEdit.IsEnabled = ItemButton.IsChecked;
				ItemTZBox.IsEnabled = ItemButton.IsChecked && ItemTZBox.Items.Count > 0;
			};

			ItemAllowEdit = new CheckBox();
			ItemAllowEdit.Padding = new Padding(_xPadding, 0, _xPadding, 0);
			ItemAllowEdit.SetTextStyle(new Padding(_xPadding, 0, 0, 0));
			ItemAllowEdit.IsEnabled = ItemButton.IsChecked;
			ItemAllowEdit.CheckedChanged += CallCheckedChanged;

			ItemTZBox = new ComboBox(null, "ComboBox.Box", "ComboBox.DropDownBtn")
			{
				Padding = new Padding(_xPadding, 6, _xPadding, 0),
			};
			ItemTZBox.IsEnabled = ItemButton.IsChecked && ItemTZBox.Items.Count > 0;
			ItemTZBox.ItemSelected += CallCheckedChanged;

			BoxLayout layout = new BoxLayout();
			layout.Items.Add(ItemButton);
			layout.Items.Add(ItemAllowEdit);
			layout.Items.Add(ItemTZBox);
			Layout = layout;
		}

		protected override void OnVisibleChanged()
		{
		}

		public override void ValidateLayout()
		{
			base.ValidateLayout();

			// The column width is the wider of Panel and the allow-edit box; with width 100,
			// padding 8 and ItemButton at x 0, allow-edit goes to x 108 and the combo to x 216.
			var allowEditWidth = Math.Max(Panel.PreferredSize.Width, AllowEditPanel.PreferredSize.Width);
			ItemAllowEdit.Location = new global::System.Drawing.Point(ItemButton.Location.X + allowEditWidth + _xPadding, ItemButton.Location.Y);
			ItemTZBox.Location = new global::System.Drawing.Point(ItemButton.Location.X + 2*allowEditWidth + 2* _xPadding, ItemButton.Location.Y);
		}

		public override bool AutoSize
		{
			get
			{
				return base.AutoSize;
			}

			set
			{
				base.AutoSize = value;
				ItemAllowEdit.AutoSize = value;
				// The combo never auto-sizes, whatever value is set.
				ItemTZBox.AutoSize = false;
			}
		}

		protected override global::System.Drawing.Size GetPreferredSize(global::System.Drawing.Size proposedSize)
		{
			var allowEditWidth = Math.Max(Panel.PreferredSize.Width, AllowEditPanel.PreferredSize.Width);
			// Two columns plus the combo's own width, e.g. 2*100+120 = 320, at the Panel's height.
			return new global::System.Drawing.Size(2* allowEditWidth + ItemTZBox.PreferredSize.Width, Panel.PreferredSize.Height);
		}

	}
}

/*
 * Drop-down editor for an integer bit mask. Each enumeration item becomes a checkbox, ticked when
 * its bits overlap the starting Value. Apply rebuilds Value by OR-ing the values of the ticked
 * items, and Cancel leaves Value untouched. Both buttons close the drop-down through the editor
 * service, after which the caller reads Value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Norvivio.Bl.Config;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.MaskPropertySelection
{
    public partial class MaskPropertySelectionControl : UserControl
    {
        /// <summary>
        /// Keyed by each item's integer value. If two items share a value, the later checkbox
        /// replaces the earlier one here, so only the later one counts on apply.
        /// </summary>
        private readonly Dictionary<int, CheckBox> _enumItems;
        private readonly IWindowsFormsEditorService _editorService;

        public MaskPropertySelectionControl(IWindowsFormsEditorService editorService, int value, IEnumerable<EnumerationConstraintsItem> items)
        {
            _editorService = editorService;
            // Must be set before buildList, which reads it to decide each checkbox's initial
            // state.
            Value = value;

            _enumItems = new Dictionary<int, CheckBox>();

            InitializeComponent();
            setLocalization();
            buildList(items);
        }

        public int Value { get; private set; }

        private void setLocalization()
        {
            applyButton.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.Global_Apply;
            cancelButton.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.Global_Cancel;
        }

        private void buildList(IEnumerable<EnumerationConstraintsItem> items)
        {
            valuesPanel.SuspendLayout();
            try
            {
                foreach (var item in items)
                {
                    // An item is ticked when any of its bits is set in the mask. For example, item
                    // 4 with mask 6 gives 4 & 6 = 4, so it is ticked, while an item of value 0 is
                    // never ticked.
                    var checkbox = new CheckBox
                    {
                        AutoSize = true,
                        Anchor = AnchorStyles.Left | AnchorStyles.Right,
                        MinimumSize = new Size(100, 28),
                        Text = item.Name,
                        Checked = ((int)(object)item.Value & Value) != 0
                    };
                    _enumItems[item.ValueInt32] = checkbox;

                    valuesPanel.Controls.Add(checkbox);
                }
            }
            finally
            {
                valuesPanel.ResumeLayout();
            }
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // Starts from zero so unticked items drop out. For example, ticking items 1 and 4
            // gives Value 5, whatever it was before.
            Value = 0;
            _enumItems.Where(p => p.Value.Checked).Select(p => p.Key).ForEach(v => Value |= v);

            _editorService.CloseDropDown();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Value still holds the mask passed to the constructor, so the edit is discarded.
            _editorService.CloseDropDown();
        }
    }
}

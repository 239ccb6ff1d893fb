/*
 * A borderless list box hosted in a property grid drop-down, showing string choices with the
 * editor's current value preselected. Setting Values rebinds the list, reselects the default value
 * and sizes the control to its content. Scrollbars appear once content exceeds the 220×225
 * maximum. Clicking an item closes the drop-down, after which the editor reads SelectedValue.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.ListSelector
{
    public class ListSelectorView : UserControl
    {
        #region fields and properties

        private readonly IWindowsFormsEditorService _editorService;
        private readonly string _defaultValue;

        public IList<string> Values
        {
            set
            {
                // A null list is ignored, and the current items stay.
                if (value == null) { return; }
                _valuesListBox.BeginUpdate();
                try
                {
                    _valuesListBox.DataSource = value;
                    _valuesListBox.SelectedItem = _defaultValue;
                    // Width comes from the longest string plus 30 px of padding, and height is
                    // item count times ItemHeight. For example, 20 items of 13 px ask for 260 px,
                    // which exceeds the 225 px maximum, so the vertical scrollbar is kept visible.
                    string maxWidthString = value.Aggregate("", (max, cur) => max.Length > cur.Length ? max : cur);
                    int width = ((int)_valuesListBox.CreateGraphics().MeasureString(maxWidthString, _valuesListBox.Font).Width) + 30;
                    int height = value.Count * _valuesListBox.ItemHeight;
                    Size = new Size(width, height);
                    _valuesListBox.Size = new Size(width, height);
                    _valuesListBox.ScrollAlwaysVisible = height > _valuesListBox.MaximumSize.Height;
                    _valuesListBox.HorizontalScrollbar = width > _valuesListBox.MaximumSize.Width;
                }
                finally
                {
                    _valuesListBox.EndUpdate();
                }
            }
        }

        public string? SelectedValue
        {
            get { return _valuesListBox.SelectedItem as string; }
        }
        #endregion

        #region constructors

        public ListSelectorView(IWindowsFormsEditorService editorService, string? defaultValue)
        {
            InitializeComponent();

            _editorService = editorService;
            _defaultValue = defaultValue ?? "";
            // The list starts with just the default value, so something is shown before the
            // asynchronous fill arrives.
            Values = new List<string> { _defaultValue };
        }

        #endregion

        /// <summary>
        /// Any click closes the drop-down, and the item under the click stays as the selection the
        /// editor reads.
        /// </summary>
        private void valuesListBox_Click(object sender, EventArgs e)
        {
            _editorService.CloseDropDown();
        }

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _valuesListBox = new ListBox();
            SuspendLayout();
            // 
            // _valuesListBox
            // 
            _valuesListBox.BackColor = Color.LightGray;
            _valuesListBox.FormattingEnabled = true;
            _valuesListBox.Location = new Point(0, 0);
            _valuesListBox.Margin = new Padding(0);
            _valuesListBox.Name = "_valuesListBox";
            _valuesListBox.ScrollAlwaysVisible = false;
            _valuesListBox.MaximumSize = new Size(220, 225);
            _valuesListBox.Size = new Size(220, 225);
            _valuesListBox.TabIndex = 0;
            _valuesListBox.IntegralHeight = false;
            _valuesListBox.BorderStyle = BorderStyle.None;
            _valuesListBox.Click += valuesListBox_Click;
            // 
            // ListSelectorView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.ActiveBorder;
            Controls.Add(_valuesListBox);
            Name = "ListSelectorView";
            Size = new Size(220, 225);
            MaximumSize = new Size(220, 225);
            ResumeLayout(false);
        }

        #endregion

        private global::System.ComponentModel.IContainer components = null;
        private ListBox _valuesListBox;
    }
}

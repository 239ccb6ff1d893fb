namespace DRAREREX.Framework.UI.WinFormControls.LazyLoadListBoxView
{
    partial class LazyLoadListBoxView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox _itemsListBox;
        private System.Windows.Forms.TextBox _filterTextBox;
        private System.Windows.Forms.Timer _pointerTimer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _itemsListBox = new System.Windows.Forms.ListBox();
            _filterTextBox = new System.Windows.Forms.TextBox();
            _pointerTimer = new System.Windows.Forms.Timer(components);
            SuspendLayout();

            _itemsListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            _itemsListBox.FormattingEnabled = true;
            _itemsListBox.Location = new System.Drawing.Point(0, 0);
            _itemsListBox.Margin = new System.Windows.Forms.Padding(0);
            _itemsListBox.Name = "_itemsListBox";
            _itemsListBox.ScrollAlwaysVisible = true;
            _itemsListBox.Size = new System.Drawing.Size(349, 283);
            _itemsListBox.TabIndex = 1;

            _filterTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            _filterTextBox.Location = new System.Drawing.Point(0, 283);
            _filterTextBox.Name = "_filterTextBox";
            _filterTextBox.Size = new System.Drawing.Size(349, 20);
            _filterTextBox.TabIndex = 0;
            _filterTextBox.TextChanged += filterTextBox_TextChanged;

            _pointerTimer.Interval = 1000;
            _pointerTimer.Tick += pointerTimer_Tick;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_itemsListBox);
            Controls.Add(_filterTextBox);
            Name = "LazyLoadListBoxView";
            Size = new System.Drawing.Size(349, 303);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

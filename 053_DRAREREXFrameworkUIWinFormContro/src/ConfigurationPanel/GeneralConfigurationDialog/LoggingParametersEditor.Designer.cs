namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public partial class LoggingParametersEditor
    {
        private System.ComponentModel.IContainer components = null;
        private HeaderLabel3D _clientLabel;
        private System.Windows.Forms.TableLayoutPanel _clientPanel;
        private Label3D _dropClientLogLabel;
        private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _dropClientLogs;
        private Label3D _logLevelClientLabel;
        private System.Windows.Forms.ComboBox _logLevelClientComboBox;
        private Label3D _openClientLogLabel;
        private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _openClientLogs;
        private HeaderLabel3D _statisticsLabel;
        private System.Windows.Forms.TableLayoutPanel _statisticsPanel;
        private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _startStopCollectingStatistics;
        private System.Windows.Forms.NumericUpDown _statisticsPort;
        private NonFlickerTableLayoutPanel _mainPanel;
        private System.Windows.Forms.ToolTip _toolTip;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                components = null;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._clientLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._clientPanel = new System.Windows.Forms.TableLayoutPanel();
            this._dropClientLogLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._dropClientLogs = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._openClientLogLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._openClientLogs = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._logLevelClientLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._logLevelClientComboBox = new System.Windows.Forms.ComboBox();
            this._statisticsLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._statisticsPanel = new System.Windows.Forms.TableLayoutPanel();
            this._startStopCollectingStatistics = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._statisticsPort = new System.Windows.Forms.NumericUpDown();
            this._mainPanel = new NonFlickerTableLayoutPanel();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._mainPanel.SuspendLayout();
            this._clientPanel.SuspendLayout();
            this._statisticsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _clientLabel
            // 
            this._clientLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._clientLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._clientLabel.Margin = new System.Windows.Forms.Padding(0);
            this._clientLabel.Name = "_ClientLabel";
            this._clientLabel.ShowGradient = true;
            this._clientLabel.Height = 26;
            this._clientLabel.Text = "[logging management client]";
            this._clientLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _clientPanel
            // 
            this._clientPanel.AutoSize = true;
            this._clientPanel.BackColor = System.Drawing.Color.Transparent;
            this._clientPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._clientPanel.ColumnCount = 2;
            this._clientPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._clientPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._clientPanel.Controls.Add(this._openClientLogLabel, 0, 0);
            this._clientPanel.Controls.Add(this._openClientLogs, 1, 0);
            this._clientPanel.Controls.Add(this._dropClientLogLabel, 0, 1);
            this._clientPanel.Controls.Add(this._dropClientLogs, 1, 1);
            this._clientPanel.Controls.Add(this._logLevelClientLabel, 0, 2);
            this._clientPanel.Controls.Add(this._logLevelClientComboBox, 1, 2);
            this._clientPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clientPanel.Location = new System.Drawing.Point(0, 22);
            this._clientPanel.Name = "_ClientPanel";
            this._clientPanel.RowCount = 2;
            this._clientPanel.Margin = new System.Windows.Forms.Padding(0);
            this._clientPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._clientPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
            this._clientPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            // 
            // _openClientLogLabel
            // 
            this._openClientLogLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._openClientLogLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._openClientLogLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._openClientLogLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._openClientLogLabel.Margin = new System.Windows.Forms.Padding(0);
            this._openClientLogLabel.Name = "_openClientLogLabel";
            this._openClientLogLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this._openClientLogLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _openClientLogs
            // 
            this._openClientLogs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._openClientLogs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._openClientLogs.Margin = new System.Windows.Forms.Padding(0);
            this._openClientLogs.Name = "_dropClientLogs";
            this._openClientLogs.AutoSize = false;
            this._openClientLogs.TabIndex = 1;
            // 
            // _dropClientLogLabel
            // 
            this._dropClientLogLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._dropClientLogLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._dropClientLogLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dropClientLogLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._dropClientLogLabel.Margin = new System.Windows.Forms.Padding(0);
            this._dropClientLogLabel.Name = "_dropClientLogLabel";
            this._dropClientLogLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this._dropClientLogLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _dropClientLogs
            // 
            this._dropClientLogs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._dropClientLogs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dropClientLogs.Margin = new System.Windows.Forms.Padding(0);
            this._dropClientLogs.Name = "_dropClientLogs";
            this._dropClientLogs.AutoSize = false;
            this._dropClientLogs.TabIndex = 2;
            // 
            // _logLevelClientLabel
            // 
            this._logLevelClientLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._logLevelClientLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._logLevelClientLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._logLevelClientLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._logLevelClientLabel.Margin = new System.Windows.Forms.Padding(0);
            this._logLevelClientLabel.Name = "_LogLevelClientLabel";
            this._logLevelClientLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this._logLevelClientLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _logLevelClientComboBox
            // 
            this._logLevelClientComboBox.Name = "_logLevelClientComboBox";
            this._logLevelClientComboBox.TabIndex = 3;
            this._logLevelClientComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._logLevelClientComboBox.Margin = new System.Windows.Forms.Padding(1);
            // 
            // _statisticsLabel
            // 
            this._statisticsLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._statisticsLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._statisticsLabel.Margin = new System.Windows.Forms.Padding(0);
            this._statisticsLabel.Name = "_StatisticsLabel";
            this._statisticsLabel.ShowGradient = true;
            this._statisticsLabel.Height = 26;
            this._statisticsLabel.Text = "[statistics client]";
            this._statisticsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _startStopCollectingStatistics
            // 
            this._startStopCollectingStatistics.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._startStopCollectingStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this._startStopCollectingStatistics.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._startStopCollectingStatistics.Name = "_startStopCollectingStatistics";
            this._startStopCollectingStatistics.TabIndex = 4;
            // 
            // _statisticsPort
            // 
            this._statisticsPort.Dock = System.Windows.Forms.DockStyle.Top;
            this._statisticsPort.Name = "_statisticsPort";
            this._statisticsPort.Height = 23;
            this._statisticsPort.TabIndex = 5;
            this._statisticsPort.ValueChanged += new System.EventHandler(this.statisticsPort_ValueChanged);
            this._statisticsPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.statisticsPort_KeyPress);
            this._statisticsPort.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this._statisticsPort.Minimum = new decimal(new int[] { 0, 0, 0, 0 });
            this._statisticsPort.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // _statisticsPanel
            // 
            this._statisticsPanel.AutoSize = true;
            this._statisticsPanel.Margin = new System.Windows.Forms.Padding(0);
            this._statisticsPanel.Padding = new System.Windows.Forms.Padding(0);
            this._statisticsPanel.BackColor = System.Drawing.Color.Transparent;
            this._statisticsPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._statisticsPanel.ColumnCount = 2;
            this._statisticsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._statisticsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._statisticsPanel.Controls.Add(this._startStopCollectingStatistics, 0, 0);
            this._statisticsPanel.Controls.Add(this._statisticsPort, 1, 0);
            this._statisticsPanel.Name = "_StatisticsPanel";
            this._statisticsPanel.RowCount = 1;
            this._statisticsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._statisticsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._statisticsPanel.TabIndex = 6;

            // 
            // _toolTip
            // 
            this._toolTip.AutoPopDelay = 5000;
            this._toolTip.InitialDelay = 500;
            
            // 
            // _mainPanel
            // 
            this._mainPanel.AutoSize = true;
            this._mainPanel.ColumnCount = 1;
            this._mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainPanel.RowCount = 4;
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._mainPanel.Controls.Add(this._statisticsPanel, 0, 3);
            this._mainPanel.Controls.Add(this._statisticsLabel, 0, 2);
            this._mainPanel.Controls.Add(this._clientPanel, 0, 1);
            this._mainPanel.Controls.Add(this._clientLabel, 0, 0);
            this._mainPanel.Margin = new System.Windows.Forms.Padding(0);
            this._mainPanel.Padding = new System.Windows.Forms.Padding(0);
            this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AutoSize = true;
            this.Size = new System.Drawing.Size(0, 0);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._mainPanel);
            this.Name = "LoggingParametersEditor";
            this._clientPanel.ResumeLayout(false);
            this._statisticsPanel.ResumeLayout(false);
            this._mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog
{
	partial class DayHourMinutePicker
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._daysUpDown = new System.Windows.Forms.NumericUpDown();
			this._hoursUpDown = new System.Windows.Forms.NumericUpDown();
			this._minutesUpDown = new System.Windows.Forms.NumericUpDown();
			this._daysLabel = new System.Windows.Forms.Label();
			this._hoursLabel = new System.Windows.Forms.Label();
			this._minutesLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this._daysUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._hoursUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._minutesUpDown)).BeginInit();
			this.SuspendLayout();
			//
			// _daysUpDown
			//
			this._daysUpDown.Location = new System.Drawing.Point(4, 1);
			this._daysUpDown.Name = "_daysUpDown";
			this._daysUpDown.Size = new System.Drawing.Size(40, 20);
			this._daysUpDown.TabIndex = 0;
			this._daysUpDown.CausesValidation = true;
			this._daysUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this._daysUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.upDown_Validating);
			//
			// _hoursUpDown
			//
			this._hoursUpDown.Location = new System.Drawing.Point(85, 1);
			this._hoursUpDown.Maximum = new decimal(new int[] {
			24,
			0,
			0,
			0});
			this._hoursUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			-2147483648});
			this._hoursUpDown.Name = "_hoursUpDown";
			this._hoursUpDown.Size = new System.Drawing.Size(40, 20);
			this._hoursUpDown.TabIndex = 1;
			this._hoursUpDown.CausesValidation = true;
			this._hoursUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this._hoursUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.upDown_Validating);
			//
			// _minutesUpDown
			//
			this._minutesUpDown.Location = new System.Drawing.Point(180, 1);
			this._minutesUpDown.Maximum = new decimal(new int[] {
			60,
			0,
			0,
			0});
			this._minutesUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			-2147483648});
			this._minutesUpDown.Name = "_minutesUpDown";
			this._minutesUpDown.Size = new System.Drawing.Size(40, 20);
			this._minutesUpDown.TabIndex = 2;
			this._minutesUpDown.CausesValidation = true;
			this._minutesUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this._minutesUpDown.Validating += new System.ComponentModel.CancelEventHandler(this.upDown_Validating);
			//
			// _daysLabel
			//
			this._daysLabel.AutoSize = true;
			this._daysLabel.Location = new System.Drawing.Point(47, 5);
			this._daysLabel.Name = "_daysLabel";
			this._daysLabel.Size = new System.Drawing.Size(27, 13);
			this._daysLabel.TabIndex = 3;
			//
			// _hoursLabel
			//
			this._hoursLabel.AutoSize = true;
			this._hoursLabel.Location = new System.Drawing.Point(128, 5);
			this._hoursLabel.Name = "_hoursLabel";
			this._hoursLabel.Size = new System.Drawing.Size(27, 13);
			this._hoursLabel.TabIndex = 4;
			//
			// _minutesLabel
			//
			this._minutesLabel.AutoSize = true;
			this._minutesLabel.Location = new System.Drawing.Point(223, 5);
			this._minutesLabel.Name = "_minutesLabel";
			this._minutesLabel.Size = new System.Drawing.Size(27, 13);
			this._minutesLabel.TabIndex = 5;
			//
			// DayHourMinutePicker
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this._minutesLabel);
			this.Controls.Add(this._hoursLabel);
			this.Controls.Add(this._daysLabel);
			this.Controls.Add(this._minutesUpDown);
			this.Controls.Add(this._hoursUpDown);
			this.Controls.Add(this._daysUpDown);
			this.Name = "DayHourMinutePicker";
			this.Size = new System.Drawing.Size(250, 24);
			((System.ComponentModel.ISupportInitialize)(this._daysUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._hoursUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._minutesUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion Component Designer generated code

		private System.Windows.Forms.NumericUpDown _daysUpDown;
		private System.Windows.Forms.NumericUpDown _hoursUpDown;
		private System.Windows.Forms.NumericUpDown _minutesUpDown;
		private System.Windows.Forms.Label _daysLabel;
		private System.Windows.Forms.Label _hoursLabel;
		private System.Windows.Forms.Label _minutesLabel;
	}
}

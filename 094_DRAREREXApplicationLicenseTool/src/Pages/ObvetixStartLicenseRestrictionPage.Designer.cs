using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Application.LicenseTool.Pages
{
  partial class ObvetixStartLicenseRestrictionPage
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
      this._numericUpDownCountOfTerabytes = new System.Windows.Forms.NumericUpDown();
      this._labelCountOfTerabytes = new System.Windows.Forms.Label();
      this._labelCountOfCameras = new System.Windows.Forms.Label();
      this._numericUpDownCountOfCameras = new System.Windows.Forms.NumericUpDown();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownCountOfTerabytes)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownCountOfCameras)).BeginInit();
      this.SuspendLayout();
      // 
      // _numericUpDownCountOfTerabytes
      // 
      this._numericUpDownCountOfTerabytes.Location = new System.Drawing.Point(17, 82);
      this._numericUpDownCountOfTerabytes.Name = "_numericUpDownCountOfTerabytes";
      this._numericUpDownCountOfTerabytes.Size = new System.Drawing.Size(90, 20);
      this._numericUpDownCountOfTerabytes.TabIndex = 0;
      // 
      // _labelCountOfTerabytes
      // 
      this._labelCountOfTerabytes.AutoSize = true;
      this._labelCountOfTerabytes.Location = new System.Drawing.Point(14, 59);
      this._labelCountOfTerabytes.Name = "_labelCountOfTerabytes";
      this._labelCountOfTerabytes.Size = new System.Drawing.Size(93, 13);
      this._labelCountOfTerabytes.TabIndex = 1;
      this._labelCountOfTerabytes.Text = "Count of terabytes";
      // 
      // _labelCountOfCameras
      // 
      this._labelCountOfCameras.AutoSize = true;
      this._labelCountOfCameras.Location = new System.Drawing.Point(14, 9);
      this._labelCountOfCameras.Name = "_labelCountOfCameras";
      this._labelCountOfCameras.Size = new System.Drawing.Size(73, 13);
      this._labelCountOfCameras.TabIndex = 3;
      this._labelCountOfCameras.Text = "Camera count";
      // 
      // _numericUpDownCountOfCameras
      // 
      this._numericUpDownCountOfCameras.Location = new System.Drawing.Point(17, 32);
      this._numericUpDownCountOfCameras.Name = "_numericUpDownCountOfCameras";
      this._numericUpDownCountOfCameras.Size = new System.Drawing.Size(90, 20);
      this._numericUpDownCountOfCameras.TabIndex = 2;
      // 
      // ObvetixStartLicenseRestrictionPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Controls.Add(this._labelCountOfCameras);
      this.Controls.Add(this._numericUpDownCountOfCameras);
      this.Controls.Add(this._labelCountOfTerabytes);
      this.Controls.Add(this._numericUpDownCountOfTerabytes);
      this.Name = "ObvetixStartLicenseRestrictionPage";
      this.Size = new System.Drawing.Size(325, 150);
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownCountOfTerabytes)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this._numericUpDownCountOfCameras)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.NumericUpDown _numericUpDownCountOfTerabytes;
    private System.Windows.Forms.Label _labelCountOfTerabytes;
    private System.Windows.Forms.Label _labelCountOfCameras;
    private System.Windows.Forms.NumericUpDown _numericUpDownCountOfCameras;
  }
}

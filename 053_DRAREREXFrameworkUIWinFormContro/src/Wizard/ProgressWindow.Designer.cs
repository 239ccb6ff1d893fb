using DRAREREX.Framework.UI.GraphicControls;

namespace DRAREREX.Framework.UI.WinFormControls.Wizard
{
    partial class ProgressWindow<T>
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this._label = new HeaderLabel3D(components);
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // _label
            // 
            this._label.Location = new System.Drawing.Point(2, 5);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(491, 23);
            this._label.TabIndex = 1;
            this._label.Text = "Loading...";
            this._label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _progressBar
            // 
            this._progressBar.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this._progressBar.Location = new System.Drawing.Point(2, 33);
            this._progressBar.Margin = new System.Windows.Forms.Padding(0);
            this._progressBar.MarqueeAnimationSpeed = 40;
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(491, 24);
            this._progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this._progressBar.TabIndex = 0;
            // 
            // ProgressWindow
            //             
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.Color.White;
            this.CausesValidation = false;
            this.Controls.Add(this._label);
            this.Controls.Add(this._progressBar);
            this.Name = "ProgressWindow";
            this.Size = new System.Drawing.Size(495, 78);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label _label;
        private System.Windows.Forms.ProgressBar _progressBar;
    }
}

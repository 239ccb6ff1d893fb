using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.Utility;using System;
using DRAREREX.Framework.BaseUtils;
using System.Drawing;
using System.ComponentModel;

namespace DRAREREX.Framework.UI.GraphicControls.PresetListView
{
    public partial class PresetEditor
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private global::System.ComponentModel.IContainer components = null;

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
            this._presetNameTextBox = new global::System.Windows.Forms.TextBox();
            this._presetIdTextBox = new global::System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _presetNameTextBox
            // 
            this._presetNameTextBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Left)
                        | global::System.Windows.Forms.AnchorStyles.Right));
            this._presetNameTextBox.Location = new global::System.Drawing.Point(31, 0);
            this._presetNameTextBox.Multiline = true;
            this._presetNameTextBox.Name = "_presetNameTextBox";
            this._presetNameTextBox.Size = new global::System.Drawing.Size(107, 20);
            this._presetNameTextBox.TabIndex = 1;
            // 
            // _presetIdTextBox
            // 
            this._presetIdTextBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Left)));
            this._presetIdTextBox.Location = new global::System.Drawing.Point(0, 0);
            this._presetIdTextBox.Multiline = true;
            this._presetIdTextBox.Name = "_presetIdTextBox";
            this._presetIdTextBox.Size = new global::System.Drawing.Size(30, 20);
            this._presetIdTextBox.TabIndex = 2;
            this._presetIdTextBox.TextAlign = HorizontalAlignment.Center;
            // 
            // PresetEditor
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = global::System.Drawing.Color.Transparent;
            this.Controls.Add(_presetIdTextBox);
            this.Controls.Add(this._presetNameTextBox);
            this.Name = "PresetEditor";
            this.Size = new global::System.Drawing.Size(138, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private global::System.Windows.Forms.TextBox _presetNameTextBox;
        private global::System.Windows.Forms.TextBox _presetIdTextBox;
    }
}

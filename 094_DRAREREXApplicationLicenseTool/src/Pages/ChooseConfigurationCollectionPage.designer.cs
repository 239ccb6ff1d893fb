namespace DRAREREX.Application.LicenseTool.Pages
{
    using DRAREREX.Framework.UI.WinFormControls.Button;
    using System.Drawing;
    using System.Windows.Forms;
    
    public partial class ChooseConfigurationCollectionPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CustomFontsButton _useCurrentConfigButton;
        private CustomFontsButton _setRequiredConfigButton;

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
            this.components = new System.ComponentModel.Container();
            this._useCurrentConfigButton = new CustomFontsButton();
            this._setRequiredConfigButton = new CustomFontsButton();
            this.SuspendLayout();
            // 
            // _useCurrentConfigButton
            // 
            this._useCurrentConfigButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._useCurrentConfigButton.Description = "<запуск сбора информации о текущей конфигурации (для пользователей, уже настроивши" +
                "х систему в демонстрационном режиме)>";
            this._useCurrentConfigButton.DescriptionFont = new System.Drawing.Font("Arial", 10F);
            this._useCurrentConfigButton.DescriptionForeColor = System.Drawing.SystemColors.WindowText;
            this._useCurrentConfigButton.DescriptionPadding = new System.Windows.Forms.Padding(0);
            this._useCurrentConfigButton.Location = new System.Drawing.Point(45, 16);
            this._useCurrentConfigButton.Name = "_useCurrentConfigButton";
            this._useCurrentConfigButton.Size = new System.Drawing.Size(405, 111);
            this._useCurrentConfigButton.TabIndex = 2;
            this._useCurrentConfigButton.Title = "<ИСПОЛЬЗОВАТЬ ТЕКУЩУЮ КОНФИГУРАЦИЮ>";
            this._useCurrentConfigButton.TitleFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this._useCurrentConfigButton.TitleForeColor = System.Drawing.SystemColors.WindowText;
            this._useCurrentConfigButton.TitlePadding = new System.Windows.Forms.Padding(0);
            this._useCurrentConfigButton.UseVisualStyleBackColor = true;
            this._useCurrentConfigButton.Click += new System.EventHandler(this.useCurrentConfigButton_Click);
            // 
            // _setRequiredConfigButton
            // 
            this._setRequiredConfigButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this._setRequiredConfigButton.Description = "<переход к вводу требуемой конфигурации (для пользователей, которые спроектирова" +
                "ли, но не настроили конфигурацию, или настроили ее частично)>";
            this._setRequiredConfigButton.DescriptionFont = new System.Drawing.Font("Arial", 10F);
            this._setRequiredConfigButton.DescriptionForeColor = System.Drawing.SystemColors.WindowText;
            this._setRequiredConfigButton.DescriptionPadding = new System.Windows.Forms.Padding(0);
            this._setRequiredConfigButton.Location = new System.Drawing.Point(45, 133);
            this._setRequiredConfigButton.Name = "_setRequiredConfigButton";
            this._setRequiredConfigButton.Size = new System.Drawing.Size(405, 111);
            this._setRequiredConfigButton.TabIndex = 3;
            this._setRequiredConfigButton.Title = "<ЗАДАТЬ НЕОБХОДИМУЮ КОНФИГУРАЦИЮ>";
            this._setRequiredConfigButton.TitleFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this._setRequiredConfigButton.TitleForeColor = System.Drawing.SystemColors.WindowText;
            this._setRequiredConfigButton.TitlePadding = new System.Windows.Forms.Padding(0);
            this._setRequiredConfigButton.UseVisualStyleBackColor = true;
            this._setRequiredConfigButton.Click += new System.EventHandler(this.setRequiredConfigButton_Click);
            // 
            // ChooseConfigurationCollectionPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._setRequiredConfigButton);
            this.Controls.Add(this._useCurrentConfigButton);
            this.Name = "ChooseConfigurationCollectionPage";
            this.Size = new System.Drawing.Size(493, 262);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

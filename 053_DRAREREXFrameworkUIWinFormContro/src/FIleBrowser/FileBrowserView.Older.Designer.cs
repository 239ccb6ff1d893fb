namespace DRAREREX.Framework.UI.WinFormControls.FileBrowser
{
    partial class FileBrowserView
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileBrowserView));
            this._fileView = new System.Windows.Forms.ListView();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._cmbFileFilters = new System.Windows.Forms.ComboBox();
            this._fileNameText = new System.Windows.Forms.TextBox();
            this.Size = new System.Drawing.Size(400, 320);
            this.SuspendLayout();
            // 
            // _fileView
            // 
            this._fileView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._fileView.Size = new System.Drawing.Size(400, 277);
            this._fileView.Location = new System.Drawing.Point(0, 0);
            this._fileView.Margin = new System.Windows.Forms.Padding(0);
            this._fileView.MultiSelect = false;
            this._fileView.Name = "_fileView";
            this._fileView.SmallImageList = this._imageList;
            this._fileView.TabIndex = 0;
            this._fileView.UseCompatibleStateImageBehavior = false;
            this._fileView.View = System.Windows.Forms.View.Details;
            this._fileView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
                                    | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            // 
            // _imageList
            // 
            this._imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("_imageList.ImageStream");
            this._imageList.TransparentColor = System.Drawing.Color.White;
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            // 
            // _cmbFileFilters
            // 
            this._cmbFileFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cmbFileFilters.FormattingEnabled = true;
            this._cmbFileFilters.Size = new System.Drawing.Size(400, 21);
            this._cmbFileFilters.Location = new System.Drawing.Point(0, 299);
            this._cmbFileFilters.Name = "_cmbFileFilters";
            this._cmbFileFilters.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
                                          | System.Windows.Forms.AnchorStyles.Right;
            this._cmbFileFilters.TabIndex = 1;
            // 
            // _fileNameText
            // 
            this._fileNameText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._fileNameText.Size = new System.Drawing.Size(400, 20);
            this._fileNameText.Location = new System.Drawing.Point(0, 278);
            this._fileNameText.Name = "_fileNameText";
            this._fileNameText.TabIndex = 4;
            this._fileNameText.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
                                        | System.Windows.Forms.AnchorStyles.Right;
            // 
            // FileBrowserView
            // 
            this.Controls.Add(this._fileNameText);
            this.Controls.Add(this._cmbFileFilters);
            this.Controls.Add(this._fileView);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FileBrowserView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView _fileView;
        private System.Windows.Forms.ComboBox _cmbFileFilters;
        private System.Windows.Forms.TextBox _fileNameText;
        private System.Windows.Forms.ImageList _imageList;
    }
}

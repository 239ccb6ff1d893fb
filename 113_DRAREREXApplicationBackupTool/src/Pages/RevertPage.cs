/*
 * Wizard page that lists revisions for the user to pick one. LoadRevisions copies the pairs and
 * shows each Second in the list box, in the same order, so a list index maps straight back to its
 * pair. Revision returns that pair's First, or an empty string when nothing is selected. Selection
 * changes raise PageUpdated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using DRAREREX.Framework.Utility;
using Pair = DRAREREX.Framework.Utility.Pair<string, string>;

namespace DRAREREX.Application.BackupTool.Pages
{
    public class RevertPage
        : BasePage
    {
        public RevertPage()
        {
            InitializeComponent();

            Header = StringResources.BackupTool_Revert_PageDescription;
            _labelRevisions.Text = StringResources.BackupTool_Revert_ChooseRevision;
            _listRevisions.SelectedIndexChanged += listRevisions_SelectedIndexChanged;
        }

        public void ApplyStyle( BackupWizardViewStyle style )
		{
            _labelRevisions.ForeColor = style.ForeColor;
		}

		/// <summary>
		/// Items are appended in the copy's order and the list is not cleared first.
		/// </summary>
		public void LoadRevisions( IList<Pair> revisions )
        {
            _revisions = revisions.ToList();

            _revisions.ForEach( o => _listRevisions.Items.Add( o.Second ) );
        }

        public string Revision
        {
            // With no selection this returns an empty string without touching _revisions, so
            // reading Revision before LoadRevisions does not throw.
            get { return _listRevisions.SelectedIndex < 0 ? String.Empty : _revisions[_listRevisions.SelectedIndex].First; }
        }

        public event EventHandler PageUpdated;

        private void listRevisions_SelectedIndexChanged( object sender, EventArgs e )
        {
            PageUpdated.Call( this );
        }

        // Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _listRevisions = new System.Windows.Forms.ListBox();
            _labelRevisions = new HeaderLabel3D( components );
            SuspendLayout();
            // 
            // _listRevisions
            // 
            _listRevisions.FormattingEnabled = true;
            _listRevisions.HorizontalScrollbar = true;
            _listRevisions.Location = new System.Drawing.Point( 14, 29 );
            _listRevisions.Name = "_listRevisions";
            _listRevisions.Size = new System.Drawing.Size( 582, 180 );
            _listRevisions.TabIndex = 4;
            // 
            // _labelRevisions
            // 
            _labelRevisions.AutoSize = true;
            _labelRevisions.Location = new System.Drawing.Point( 13, 9 );
            _labelRevisions.Name = "_labelRevisions";
            _labelRevisions.Size = new System.Drawing.Size( 82, 13 );
            _labelRevisions.TabIndex = 6;
            _labelRevisions.Text = "Choose revision";
            // 
            // RevertPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add( _listRevisions );
            Controls.Add( _labelRevisions );
            Name = "RevertPage";
            Size = new System.Drawing.Size( 611, 228 );
            ResumeLayout( false );
            PerformLayout();
        }

        #endregion

		/// <summary>
		/// Kept parallel to the list box items, so that index i in both refers to the same
		/// revision.
		/// </summary>
		private IList<Pair> _revisions;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ListBox _listRevisions;
    	private System.Windows.Forms.Label _labelRevisions;
    }
}

/*
 * Modal dialog that collects the settings for a time-compression run: a camera chosen from the
 * supplied list, a maximum object count, a start point a whole number of days before now, and
 * whether to play at once. The caller reads the result properties after the dialog closes with OK.
 * Ok stays disabled until a camera is selected, because every selection change re-evaluates it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using garvito.ngp.BusinessLayer;

namespace NVMP
{
   public class CompressorParams : Form
   {
      public CompressorParams( IEnumerable<ICamera> sources, ICamera recent )
      {
         InitializeComponent();
         // InitializeComponent must run first so the combo box exists and its selection handler is
         // attached; preselecting recent then goes through that handler, which sets _source and
         // enables Ok.
         InitSources( sourcesList, sources, recent );
      }

      public ICamera Source
      {
         get { return _source; }
      }

      public UInt32 MaxObjects
      {
         get { return ( UInt32 )maxObjects.Value; }
      }

      public DateTime StartPoint
      {
         // Computed from the current UTC time on each read, so two reads differ; with offset 3 the
         // result is now minus 72 hours, and offset ranges from 1 to 31.
         get { return DateTime.UtcNow.Subtract( TimeSpan.FromDays( ( double )offset.Value ) ); }
      }

      public bool PlayImmediately
      {
         get { return playImmediately.Checked; }
      }

      private void InitSources( ComboBox cb, IEnumerable<ICamera> sources, ICamera recent )
      {
         cb.BeginUpdate();
         cb.Items.Clear();

         cb.DisplayMember = "Name";
         foreach ( ICamera s in sources )
         {
            cb.Items.Add( s );
            // Reference comparison; if recent is null or not in the list, nothing is selected and
            // Ok stays disabled.
            if ( s == recent )
               cb.SelectedItem = recent;
         }

         cb.EndUpdate();
      }
      
      protected override void Dispose( bool disposing )
      {
         if ( disposing && ( components != null ) )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      private void sourcesList_SelectedIndexChanged( object sender, EventArgs e )
      {
         _source = sourcesList.SelectedItem as ICamera;
         ValidateState();
      }

      private void maxObjects_ValueChanged( object sender, EventArgs e )
      {
         ValidateState();
      }

      private void ValidateState()
      {
         ok.Enabled = ( _source != null );
      }

      #region Designer generated code

      private void InitializeComponent()
      {
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.label3 = new System.Windows.Forms.Label();
         this.offset = new System.Windows.Forms.NumericUpDown();
         this.label2 = new System.Windows.Forms.Label();
         this.maxObjects = new System.Windows.Forms.NumericUpDown();
         this.label1 = new System.Windows.Forms.Label();
         this.sourcesList = new System.Windows.Forms.ComboBox();
         this.panel1 = new System.Windows.Forms.Panel();
         this.cancel = new System.Windows.Forms.Button();
         this.ok = new System.Windows.Forms.Button();
         this.playImmediately = new System.Windows.Forms.CheckBox();
         this.groupBox1.SuspendLayout();
         ( ( System.ComponentModel.ISupportInitialize )( this.offset ) ).BeginInit();
         ( ( System.ComponentModel.ISupportInitialize )( this.maxObjects ) ).BeginInit();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBox1
         // 
         this.groupBox1.Controls.Add( this.playImmediately );
         this.groupBox1.Controls.Add( this.label3 );
         this.groupBox1.Controls.Add( this.offset );
         this.groupBox1.Controls.Add( this.label2 );
         this.groupBox1.Controls.Add( this.maxObjects );
         this.groupBox1.Controls.Add( this.label1 );
         this.groupBox1.Controls.Add( this.sourcesList );
         this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
         this.groupBox1.Location = new System.Drawing.Point( 0, 0 );
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.Size = new System.Drawing.Size( 434, 204 );
         this.groupBox1.TabIndex = 0;
         this.groupBox1.TabStop = false;
         this.groupBox1.Text = "Parameters:";
         // 
         // label3
         // 
         this.label3.AutoSize = true;
         this.label3.Location = new System.Drawing.Point( 6, 101 );
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size( 118, 17 );
         this.label3.TabIndex = 1;
         this.label3.Text = "Days before now:";
         // 
         // offset
         // 
         this.offset.Location = new System.Drawing.Point( 131, 99 );
         this.offset.Maximum = new decimal( new int[]
            {
            31,
            0,
            0,
            0} );
         this.offset.Minimum = new decimal( new int[]
            {
            1,
            0,
            0,
            0} );
         this.offset.Name = "offset";
         this.offset.Size = new System.Drawing.Size( 52, 22 );
         this.offset.TabIndex = 2;
         this.offset.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.offset.Value = new decimal( new int[]
            {
            1,
            0,
            0,
            0} );
         // 
         // label2
         // 
         this.label2.AutoSize = true;
         this.label2.Location = new System.Drawing.Point( 6, 73 );
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size( 119, 17 );
         this.label2.TabIndex = 3;
         this.label2.Text = "Maximum objects:";
         // 
         // maxObjects
         // 
         this.maxObjects.Location = new System.Drawing.Point( 131, 71 );
         this.maxObjects.Minimum = new decimal( new int[]
            {
            1,
            0,
            0,
            0} );
         this.maxObjects.Name = "maxObjects";
         this.maxObjects.Size = new System.Drawing.Size( 52, 22 );
         this.maxObjects.TabIndex = 1;
         this.maxObjects.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
         this.maxObjects.Value = new decimal( new int[]
            {
            7,
            0,
            0,
            0} );
         this.maxObjects.ValueChanged += new System.EventHandler( this.maxObjects_ValueChanged );
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point( 6, 18 );
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size( 57, 17 );
         this.label1.TabIndex = 1;
         this.label1.Text = "Source:";
         // 
         // sourcesList
         // 
         this.sourcesList.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                     | System.Windows.Forms.AnchorStyles.Right ) ) );
         this.sourcesList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.sourcesList.FormattingEnabled = true;
         this.sourcesList.Location = new System.Drawing.Point( 6, 37 );
         this.sourcesList.Name = "sourcesList";
         this.sourcesList.Size = new System.Drawing.Size( 422, 24 );
         this.sourcesList.TabIndex = 0;
         this.sourcesList.SelectedIndexChanged += new System.EventHandler( this.sourcesList_SelectedIndexChanged );
         // 
         // panel1
         // 
         this.panel1.Controls.Add( this.cancel );
         this.panel1.Controls.Add( this.ok );
         this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.panel1.Location = new System.Drawing.Point( 0, 159 );
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size( 434, 45 );
         this.panel1.TabIndex = 1;
         // 
         // cancel
         // 
         this.cancel.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
         this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.cancel.Location = new System.Drawing.Point( 347, 10 );
         this.cancel.Name = "cancel";
         this.cancel.Size = new System.Drawing.Size( 75, 23 );
         this.cancel.TabIndex = 1;
         this.cancel.Text = "Cancel";
         this.cancel.UseVisualStyleBackColor = true;
         // 
         // ok
         // 
         this.ok.Anchor = ( ( System.Windows.Forms.AnchorStyles )( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
         this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
         this.ok.Enabled = false;
         this.ok.Location = new System.Drawing.Point( 266, 10 );
         this.ok.Name = "ok";
         this.ok.Size = new System.Drawing.Size( 75, 23 );
         this.ok.TabIndex = 0;
         this.ok.Text = "Ok";
         this.ok.UseVisualStyleBackColor = true;
         // 
         // playImmediately
         // 
         this.playImmediately.AutoSize = true;
         this.playImmediately.Checked = true;
         this.playImmediately.CheckState = System.Windows.Forms.CheckState.Checked;
         this.playImmediately.Location = new System.Drawing.Point( 6, 127 );
         this.playImmediately.Name = "playImmediately";
         this.playImmediately.Size = new System.Drawing.Size( 135, 21 );
         this.playImmediately.TabIndex = 3;
         this.playImmediately.Text = "Play immediately";
         this.playImmediately.UseVisualStyleBackColor = true;
         // 
         // CompressorParams
         // 
         this.AcceptButton = this.ok;
         this.AutoScaleDimensions = new System.Drawing.SizeF( 8F, 16F );
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.cancel;
         this.ClientSize = new System.Drawing.Size( 434, 204 );
         this.Controls.Add( this.panel1 );
         this.Controls.Add( this.groupBox1 );
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "CompressorParams";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Compress the time at:";
         this.groupBox1.ResumeLayout( false );
         this.groupBox1.PerformLayout();
         ( ( System.ComponentModel.ISupportInitialize )( this.offset ) ).EndInit();
         ( ( System.ComponentModel.ISupportInitialize )( this.maxObjects ) ).EndInit();
         this.panel1.ResumeLayout( false );
         this.ResumeLayout( false );

      }

      private System.ComponentModel.IContainer components = null;
      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.Panel panel1;
      private System.Windows.Forms.Label label1;
      private System.Windows.Forms.ComboBox sourcesList;
      private System.Windows.Forms.Button cancel;
      private System.Windows.Forms.Button ok;
      private System.Windows.Forms.Label label2;
      private System.Windows.Forms.NumericUpDown maxObjects;
      private System.Windows.Forms.Label label3;
      private System.Windows.Forms.NumericUpDown offset;
      private System.Windows.Forms.CheckBox playImmediately;

      #endregion

      /// <summary>
      /// Camera picked in the combo box, null until a selection is made.
      /// </summary>
      private ICamera   _source;
   }
}

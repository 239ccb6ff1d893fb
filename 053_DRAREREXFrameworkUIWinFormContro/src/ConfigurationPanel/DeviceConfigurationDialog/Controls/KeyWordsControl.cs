/*
 * Lets the user edit a list of keywords in a grid bound to a DataTable, each keyword having a
 * text, a foreground color, an optional background color and two matching flags. The Items setter
 * turns a KeyWord array into that table and the getter reads the table back, so the bound table is
 * the only store of the list. The add and remove buttons change or replace the table and raise
 * KeyWordsChanged. Once Items has been assigned, cell edits raise it as well, but the assignment
 * itself does not.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
   using System;
   using System.ComponentModel;
   using System.Data;
   using System.Linq;
   using System.Windows.Forms;

   using DRAREREX.Framework.BaseUtils;
   using DRAREREX.Framework.UI.GraphicControls;
   using DRAREREX.Framework.UI.GraphicControls.UniversalControls;
   using DRAREREX.Framework.UI.LocalizableResources;
   using DRAREREX.Framework.UI.Utility;
   using DRAREREX.Framework.Utility;

   using Norvivio.Bl.Primitive;
   using static Norvivio.Bl.Primitive.KeyWords.Types;

   using Color = System.Drawing.Color;

   public class KeyWordsControl : UserControl
   {
      /// <summary>
      /// Name of the table column behind the delete check boxes; removal filters on it, and the
      /// Items getter never copies it into a KeyWord.
      /// </summary>
      private const string DELETE_FIELD = "Delete";

      /// <summary>
      /// Raised after add, after remove, and after cell edits once Items has been assigned;
      /// assigning Items does not raise it.
      /// </summary>
      public EventHandler KeyWordsChanged;

      #region Init
      public KeyWordsControl()
      {
         InitializeComponent();
         SetStyle(ControlStyles.AllPaintingInWmPaint, true);
         SetStyle(ControlStyles.UserPaint, true);
         SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

         // Indexes follow the grid's column order, with the delete box first and the text second,
         // which differs from the DataTable's order; cells bind by DataPropertyName, so the two
         // orders need not match.
         setColumn(_dataGridView.Columns[0], StringResources.Global_Delete);
         setColumn(_dataGridView.Columns[1], StringResources.WordColorControl_GridViewColumnText);
         setColumn(_dataGridView.Columns[2], StringResources.WordColorControl_GridViewColumnColor);
         setColumn(_dataGridView.Columns[3], StringResources.WordColorControl_GridViewColumnColorBackgroundEnabled);
         setColumn(_dataGridView.Columns[4], StringResources.WordColorControl_GridViewColumnColorBackground);
         setColumn(_dataGridView.Columns[5], StringResources.WordColorControl_GridViewColumnIsCaseSensitive);
         setColumn(_dataGridView.Columns[6], StringResources.WordColorControl_GridViewColumnIsForFullString);

         DoubleBuffered = true;
         _dataGridView.SetDoubleBuffer();
         // Each new DataSource, whether from Items or from either button, ends in a binding pass,
         // after which column widths are refitted to the cell contents.
         _dataGridView.DataBindingComplete += dataGridView_DataBindingComplete;
      }

      private void dataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
      {
         _dataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader);
      }

      private void setColumn(DataGridViewColumn column, string text)
      {
         // Under Korean culture headers get five extra pixels: a header measuring 60 pixels gets a
         // minimum width of 65, unless the column already had a larger minimum.
         int shift = GlobalizationUtils.IsKorean() ? 5 : 0;
         column.HeaderText = text;
         column.MinimumWidth = Math.Max(column.MinimumWidth, TextRenderer.MeasureText(text, Styles.Fonts.SUB_HEADER).Width + shift);
         column.Resizable = DataGridViewTriState.True;
         column.ToolTipText = text;
      }

      /// <summary>
      /// The index-based writes in the Items setter and btnAdd_Click rely on this column order,
      /// running from Text at 0 to Delete at 6.
      /// </summary>
      private DataTable createEmptyTable()
      {
         return new DataTable
                   {
                      Columns =
                            {
                               { "Text", typeof( string )},
                               { "Color", typeof( Color )},
                               { "ColorBackgroundEnabled", typeof( bool )},
                               { "ColorBackground", typeof( Color )},
                               { "IsCaseSensitive", typeof( bool )},
                               { "IsForFullString", typeof( bool )},
                               { DELETE_FIELD, typeof( bool )}
                            }
                   };
      }

      protected override void OnSizeChanged(EventArgs e)
      {
         base.OnSizeChanged(e);
         _dataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader);
      } 
      #endregion

      #region Properties
      public KeyWord[] Items
      {
         get
         {
            // Before any Items assignment or button click no table is bound, and the list reads as
            // empty.
            var dataTable = _dataGridView.DataSource as DataTable;
            if (dataTable == null)
               return Array.Empty<KeyWord>();

            // Each row written by this control fills every column, so these typed reads find
            // values rather than DBNull.
            var rows =
               from DataRow myRow in dataTable.AsEnumerable()
               select new KeyWord
                         {
                            Text = myRow.Field<string>("Text"),
                            Color = new Norvivio.Bl.Primitive.Color(myRow.Field<Color>("Color")),
                            ColorBackgroundEnabled = myRow.Field<bool>("ColorBackgroundEnabled"),
                            ColorBackground = new Norvivio.Bl.Primitive.Color(myRow.Field<Color>("ColorBackground")),
                            IsCaseSensitive = myRow.Field<bool>("IsCaseSensitive"),
                            IsForFullString = myRow.Field<bool>("IsForFullString")
                         };

            return rows.ToArray();
         }

         set
         {
            // Detaching first stops the handler from being attached twice across repeated
            // assignments, and no change is reported while the new table is bound.
            _dataGridView.CellValueChanged -= dataGridView_CellValueChanged;

            // A null array leaves the current table, and so the grid contents, unchanged.
            if (value != null)
            {
               var dt = createEmptyTable();
               Array.ForEach(value, val =>
                                {
                                   var row = dt.NewRow();
                                   row[0] = val.Text;
                                   row[1] = ColorExtensions.GetColorWithName((Color)val.Color);
                                   row[2] = val.ColorBackgroundEnabled;
                                   row[3] = ColorExtensions.GetColorWithName((Color)val.ColorBackground);
                                   row[4] = val.IsCaseSensitive;
                                   row[5] = val.IsForFullString;
                                   // New rows start unmarked for deletion.
                                   row[6] = false;
                                   dt.Rows.Add(row);
                                });

               _dataGridView.DataSource = dt;
            }

            _dataGridView.CellValueChanged += dataGridView_CellValueChanged;
         }
      }
      #endregion

      #region Handlers
      private void btnAdd_Click(object sender, EventArgs e)
      {
         // With no table bound yet, an empty one is created so that the first keyword can be
         // added.
         if (_dataGridView.DataSource == null)
            _dataGridView.DataSource = createEmptyTable();

         var dt = (DataTable)_dataGridView.DataSource;

         var newValue = StringResources.WordColorControl_NewWordDefault;

         // Picks the first free name: if rows "W" and "W (1)" exist, the loop tries "W", then "W
         // (1)", then settles on "W (2)".
         int i = 1;
         while (dt.AsEnumerable().Where(myRow => myRow.Field<string>("Text") == newValue).Any())
         {
            newValue = string.Format("{0} ({1})", StringResources.WordColorControl_NewWordDefault, i);
            i++;
         }

         var row = dt.NewRow();
         row[0] = newValue;
         // A new keyword starts red on black, with the background disabled and both matching flags
         // off.
         row[1] = Color.Red;
         row[2] = false;
         row[3] = Color.Black;
         row[4] = false;
         row[5] = false;
         row[6] = false;
         dt.Rows.Add(row);

         // The addition is reported directly rather than left to the cell-edit handler.
         onKeyWordsChanged();
      }

      private void btnRemove_Click(object sender, EventArgs e)
      {
         var dt = _dataGridView.DataSource as DataTable;
         if (dt == null)
            return;

         // Keeps only the rows whose delete box is clear; the grid then gets a new table instead
         // of having the old one edited.
         var q =
            from myRow in dt.AsEnumerable()
            where myRow.Field<bool>(DELETE_FIELD) == false
            select myRow;

         // CopyToDataTable throws on an empty sequence, so when every row is marked, a fresh empty
         // table is bound instead.
         _dataGridView.DataSource = q.Any() ? q.CopyToDataTable() : createEmptyTable();

         onKeyWordsChanged();
      }

      private void dataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
      {
         onKeyWordsChanged();
      }

      private void onKeyWordsChanged()
      {
         this.Call(KeyWordsChanged);
      }
      #endregion


      #region Component Designer generated code

      ///<summary> 
      ///Required designer variable.
      ///</summary>
      private IContainer components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         _dataGridView = new System.Windows.Forms.DataGridView();
         _bottomPanel = new System.Windows.Forms.Panel();
         _btnRemove = new System.Windows.Forms.Button();
         _btnAdd = new System.Windows.Forms.Button();
         _colorColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.ColorPickerColumn();
         _backgroundColorColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.ColorPickerColumn();
         _backgroundColorEnabledColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
         _tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
         _deleteColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
         _textColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
         _ignoreCaseColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
         _isForFullStringColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
         ((System.ComponentModel.ISupportInitialize)(_dataGridView)).BeginInit();
         _bottomPanel.SuspendLayout();
         _tableLayoutPanel.SuspendLayout();
         this.SuspendLayout();
         // 
         // _dataGridView
         // 
         _dataGridView.AllowUserToAddRows = false;
         _dataGridView.AllowUserToDeleteRows = false;
         _dataGridView.AllowUserToResizeRows = false;
         _dataGridView.AllowUserToResizeColumns = true;
         _dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
         _dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
         _dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
         _dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] 
            {
               _deleteColumn, 
               _textColumn, 
               _colorColumn, 
               _backgroundColorEnabledColumn,
               _backgroundColorColumn, 
               _ignoreCaseColumn,
               _isForFullStringColumn
            });
         _dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
         _dataGridView.Location = new System.Drawing.Point(0, 0);
         _dataGridView.Margin = new System.Windows.Forms.Padding(0);
         _dataGridView.Name = "_dataGridView";
         _dataGridView.RowHeadersVisible = false;
         _dataGridView.Size = new System.Drawing.Size(382, 227);
         _dataGridView.TabIndex = 0;
         // 
         // _bottomPanel
         // 
         _bottomPanel.Controls.Add(_btnRemove);
         _bottomPanel.Controls.Add(_btnAdd);
         _bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         _bottomPanel.Location = new System.Drawing.Point(0, 227);
         _bottomPanel.Margin = new System.Windows.Forms.Padding(0);
         _bottomPanel.Name = "_bottomPanel";
         _bottomPanel.Size = new System.Drawing.Size(382, 36);
         _bottomPanel.TabIndex = 1;
         // 
         // _btnRemove
         // 
         _btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         _btnRemove.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
         _btnRemove.Location = new System.Drawing.Point(353, 7);
         _btnRemove.Name = "_btnRemove";
         _btnRemove.Size = new System.Drawing.Size(26, 23);
         _btnRemove.TabIndex = 3;
         _btnRemove.Text = "-";
         _btnRemove.UseVisualStyleBackColor = true;
         _btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
         // 
         // _btnAdd
         // 
         _btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         _btnAdd.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
         _btnAdd.Location = new System.Drawing.Point(321, 7);
         _btnAdd.Name = "_btnAdd";
         _btnAdd.Size = new System.Drawing.Size(26, 23);
         _btnAdd.TabIndex = 2;
         _btnAdd.Text = "+";
         _btnAdd.UseVisualStyleBackColor = true;
         _btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
         // 
         // _tableLayoutPanel
         // 
         _tableLayoutPanel.ColumnCount = 1;
         _tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
         _tableLayoutPanel.Controls.Add(_dataGridView, 0, 0);
         _tableLayoutPanel.Controls.Add(_bottomPanel, 0, 1);
         _tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
         _tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
         _tableLayoutPanel.Name = "_tableLayoutPanel";
         _tableLayoutPanel.RowCount = 2;
         _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
         _tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 36F));
         _tableLayoutPanel.Size = new System.Drawing.Size(382, 263);
         _tableLayoutPanel.TabIndex = 2;
         // 
         // _colorColumn
         // 
         _colorColumn.Name = "Color";
         _colorColumn.DataPropertyName = "Color";
         _colorColumn.HeaderText = "[Color]";
         _colorColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
         _colorColumn.MinimumWidth = 70;
         _colorColumn.FillWeight = 4F;
         // 
         // _backgroundColorColumn
         // 
         _backgroundColorColumn.Name = "ColorBackground";
         _backgroundColorColumn.DataPropertyName = "ColorBackground";
         _backgroundColorColumn.HeaderText = "[ColorBackColor]";
         _backgroundColorColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
         _backgroundColorColumn.MinimumWidth = 70;
         _backgroundColorColumn.FillWeight = 4F;
         // 
         // _backgroundColorEnabledColumn
         // 
         _backgroundColorEnabledColumn.Name = "ColorBackgroundEnabled";
         _backgroundColorEnabledColumn.DataPropertyName = "ColorBackgroundEnabled";
         _backgroundColorEnabledColumn.HeaderText = "[ColorBackColorEnabled]";
         _backgroundColorEnabledColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader;
         _backgroundColorEnabledColumn.FillWeight = 2f;
         // 
         // _deleteColumn
         // 
         _deleteColumn.DataPropertyName = "Delete";
         _deleteColumn.HeaderText = "[Delete]";
         _deleteColumn.Name = "_deleteColumn";
         _deleteColumn.FillWeight = 1F;
         // 
         // _textColumn
         // 
         _textColumn.DataPropertyName = "Text";
         _textColumn.HeaderText = "[Text]";
         _textColumn.Name = "Text";
         _textColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
         
         // _ignoreCaseColumn
         // 
         _ignoreCaseColumn.DataPropertyName = "IsCaseSensitive";
         _ignoreCaseColumn.HeaderText = "[IsCaseSensitive]";
         _ignoreCaseColumn.Name = "IsCaseSensitive";
         _ignoreCaseColumn.FillWeight = 1F;
         // 
         // _isForFullStringColumn
         // 
         _isForFullStringColumn.DataPropertyName = "IsForFullString";
         _isForFullStringColumn.HeaderText = "[IsForFullString]";
         _isForFullStringColumn.Name = "IsForFullString";
         _isForFullStringColumn.FillWeight = 1F;
         // 
         // KeyWordsControl
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(_tableLayoutPanel);
         this.Name = "KeyWordsControl";
         this.Size = new System.Drawing.Size(382, 263);
         ((System.ComponentModel.ISupportInitialize)(_dataGridView)).EndInit();
         _bottomPanel.ResumeLayout(false);
         _tableLayoutPanel.ResumeLayout(false);
         this.ResumeLayout(false);
      }
      #endregion

      private DataGridView _dataGridView;
      private Panel _bottomPanel;
      private System.Windows.Forms.Button _btnRemove;
      private System.Windows.Forms.Button _btnAdd;
      private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.ColorPickerColumn _colorColumn;
      private DataGridViewCheckBoxColumn _backgroundColorEnabledColumn;
      private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.ColorPickerColumn _backgroundColorColumn;
      private TableLayoutPanel _tableLayoutPanel;
      private DataGridViewCheckBoxColumn _deleteColumn;
      private DataGridViewTextBoxColumn _textColumn;
      private DataGridViewCheckBoxColumn _ignoreCaseColumn;
      private DataGridViewCheckBoxColumn _isForFullStringColumn;
   }
}

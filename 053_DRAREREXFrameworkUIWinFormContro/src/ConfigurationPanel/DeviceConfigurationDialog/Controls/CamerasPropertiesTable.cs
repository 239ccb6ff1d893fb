/*
 * Shows a bound DataTable of cameras in a grid under a title bar whose caption counts the rows,
 * with a link that raises SearchCamerasRequested. SetWaitingForDataState hides the grid and shows
 * a waiting caption until SetData binds the next table, hides the CameraNameOrder column and shows
 * the grid again. Clicking the camera column header sorts the rows by the ICameraAdapter held in
 * the hidden CameraNameOrder column, using CameraAdapterComparer. Each sort builds a new table and
 * binds it through SetData, and the header's sort glyph records which order comes next.
 */
using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using System.Data;
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
  ///<summary>
  ///</summary>
  public partial class CamerasPropertiesTable : UserControl, ICamerasPropertiesTable
  {
    /// <summary>
    /// Name of the hidden column that holds the ICameraAdapter sort keys. SetData looks up this
    /// column and the camera column by name, so a table lacking either one makes SetData throw.
    /// </summary>
    public const string CameraNameOrder = "CameraNameOrder";
    public CamerasPropertiesTable()
    {
      InitializeComponent();
      // Localized captions replace the designer's placeholder texts.
      _checkAll.Text = StringResources.DeviceConfigurationDialog_ConnectedDevices;
      _findCameras.Text = StringResources.DeviceConfigurationDialog_FindCameras;
    }

    public event EventHandler SearchCamerasRequested;

    public void SetWaitingForDataState()
    {
      // The caption is overwritten again with the device count by the next SetData.
      _checkAll.Text = StringResources.VideoFrame_NoContentUpdated;
      _gridView.Hide();
    }


    public void SetData(DataTable table)
    {
      _gridView.SuspendLayout();
      _gridView.DataSource = table;
      // Programmatic mode stops the grid from sorting by itself on a header click, so only the
      // handler below reorders rows and sets the glyph.
      _gridView.Columns[StringResources.CameraTableBuilder_Camera].SortMode =DataGridViewColumnSortMode.Programmatic;
      _gridView.Columns[CameraNameOrder].Visible = false;
      _gridView.ResumeLayout();
      // AllowUserToAddRows is false, so RowCount has no extra new-row line: a table of 5 rows
      // shows "...: 5".
      _checkAll.Text = string.Format("{0}: {1}", StringResources.DeviceConfigurationDialog_ConnectedDevices, _gridView.RowCount);
      _gridView.Show();
    }



    private void findCameras_Click(object sender, EventArgs e)
    {
      CallHelper.Call(SearchCamerasRequested, this);
    }

    /// <summary>
    /// Occurs when a different column is clicked
    /// </summary>
    /// <param name="sender">Source of the event</param>
    /// <param name="e">Data associated with the event</param>
    private void _gridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
    {
      // Columns are matched by their bound property name, ordinal and ignoring case.
      if (string.Compare(_gridView.Columns[e.ColumnIndex].DataPropertyName, StringResources.CameraTableBuilder_Camera, StringComparison.OrdinalIgnoreCase) == 0)
      {
        // CopyToDataTable throws on an empty sequence, so an empty table is left as it is.
        if (((DataTable)_gridView.DataSource).Rows.Count == 0)
        {
          return;
        }
        // The current glyph picks the next order. An Ascending glyph sorts ascending and sets
        // Descending. None or Descending sorts descending and sets Ascending, so the first click
        // after binding gives descending order.
        switch (_gridView.Columns[StringResources.CameraTableBuilder_Camera].HeaderCell.SortGlyphDirection)
        {
          case SortOrder.Ascending:
            // The rows are copied into a new DataTable with the same schema, which replaces the
            // bound one through SetData, which sets the column modes up again. CameraAdapterComparer
            // decides the order of the adapters.
            SetData(((DataTable) _gridView.DataSource).Rows.Cast<DataRow>().ToList().OrderBy(row =>
                                                                                                           row.Field<
                                                                                                             ICameraAdapter>(
                                                                                                             CameraNameOrder),
                                                                                                           new
                                                                                                             CameraAdapterComparer())
              .CopyToDataTable());
            // The glyph is set after SetData because rebinding can create new column objects,
            // which would drop a glyph set earlier.
            _gridView.Columns[StringResources.CameraTableBuilder_Camera].HeaderCell.SortGlyphDirection =
              SortOrder.Descending;
            break;
          case SortOrder.None:
          case SortOrder.Descending:
            SetData(((DataTable)_gridView.DataSource).Rows.Cast<DataRow>().ToList().OrderByDescending(row =>
                                                                                       row.Field<
                                                                                         ICameraAdapter>(
                                                                                         CameraNameOrder),
                                                                                       new
                                                                                         CameraAdapterComparer())
.CopyToDataTable());
            _gridView.Columns[StringResources.CameraTableBuilder_Camera].HeaderCell.SortGlyphDirection =
              SortOrder.Ascending;
            break;
          default:
            // Only reached for a value outside the defined SortOrder members.
            throw new InvalidEnumArgumentException("SortOrder", (int) _gridView.Columns[StringResources.CameraTableBuilder_Camera].HeaderCell.SortGlyphDirection, typeof(SortOrder));
        }
        
      }
      else
      {
        // Clearing the glyph here means the next click on the camera header starts again from
        // None, which gives descending order.
        _gridView.Columns[StringResources.CameraTableBuilder_Camera].HeaderCell.SortGlyphDirection = SortOrder.None;
      }
    }
  }
}

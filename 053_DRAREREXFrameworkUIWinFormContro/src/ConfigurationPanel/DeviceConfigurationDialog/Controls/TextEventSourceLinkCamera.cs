/*
 * Links cameras to a text event source. A grid lists the cameras in use, each row with a delete
 * checkbox, and a drop-down offers cameras to add. The control never edits its own lists: the add
 * button raises OnAddCamera with the chosen pair, and the remove button raises OnRemoveCamera with
 * every checked row. The lists change only when UsingCameras or Cameras is set. UsingCameras
 * rebuilds the grid's table and reports through OnHaveSourcesChanged whether it has rows.
 * Selecting a row raises OnSelectCamera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
  public partial class TextEventSourceLinkCamera : UserControl
  {

    /// <summary>
    /// Drop-down items are KeyValuePair objects, so Key is shown and Value is the item's value.
    /// </summary>
    private const string BIND_PROPERTY_FOR_DISPLAY_MEMBER = "Key";
    private const string BIND_PROPERTY_FOR_VALUE_MEMBER = "Value";
    /// <summary>
    /// These must equal the DataPropertyName of the designer's name, source and delete columns,
    /// because the grid binds to the table's columns by these names.
    /// </summary>
    private const string NAME_FIELD = "name";
    private const string SOURCE_FIELD = "source";
    private const string DELETE_FIELD = "delete";
    /// <summary>
    /// Вызывается при нажатии кнопки добавления камеры, выбранной в выпадающем списке
    /// </summary>
    public DataEventHandler<KeyValuePair<string, string>> OnAddCamera;
    /// <summary>
    /// Вызывается при выделении камеры в таблице
    /// </summary>
    public DataEventHandler<KeyValuePair<string, string>> OnSelectCamera;
    /// <summary>
    /// The handler gets one (name, source) pair for each row whose delete box is checked.
    /// </summary>
    public DataEventHandler<KeyValuePair<string, string>[]> OnRemoveCamera;
    /// <summary>
    /// Raised with true when UsingCameras is set with at least one pair, and with false otherwise.
    /// </summary>
    public DataEventHandler<bool> OnHaveSourcesChanged;
    public TextEventSourceLinkCamera()
    {
      InitializeComponent();
      SetStyle(ControlStyles.AllPaintingInWmPaint, true);
      SetStyle(ControlStyles.UserPaint, true);
      SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
      // Index 0 is the delete column and index 1 is the name column, following the designer's
      // AddRange order.
      _dataGridView.Columns[0].HeaderText = StringResources.TextEventSourceLinkCamera_GridViewColumnDelete;
      _dataGridView.Columns[1].HeaderText = StringResources.TextEventSourceLinkCamera_GridViewColumnName;
      this.DoubleBuffered = true;
      _dataGridView.SetDoubleBuffer();
      _cameraComboBox.DisplayMember = BIND_PROPERTY_FOR_DISPLAY_MEMBER;
      _cameraComboBox.ValueMember = BIND_PROPERTY_FOR_VALUE_MEMBER;
      Resize += textEventSourceLinkCamera_Resize;
    }

    private void textEventSourceLinkCamera_Resize(object sender, EventArgs e)
    {
      _cameraComboBox.Refresh();
    }

    private KeyValuePair<string, string>? CameraSelectedValue
    {
      get
      {
        // This is null when nothing is selected, and also when the item is not a string pair.
        return _cameraComboBox.SelectedItem as KeyValuePair<string, string>?;
      }
    }

    private void _btnAdd_Click(object sender, EventArgs e)
    {
      var selectedCamera = CameraSelectedValue;
      if (selectedCamera != null)
      {
        CallHelper.Call(OnAddCamera, this, selectedCamera.Value);
      }
      
    }

    /// <summary>
    /// This query is lazy and reads the table again on each enumeration. It needs UsingCameras to
    /// have set the DataSource first.
    /// </summary>
    protected EnumerableRowCollection<KeyValuePair<string, string>> DataToDelete
    {
      get
      {
         return  from myRow in ((DataTable) _dataGridView.DataSource).AsEnumerable()
                        where myRow.Field<bool>(DELETE_FIELD)
                        select new KeyValuePair<string, string>(myRow.Field<string>(NAME_FIELD), myRow.Field<string>(SOURCE_FIELD));
      }
      
    }

    private void _btnRemove_Click(object sender, EventArgs e)
    {
      var datatoDelete = DataToDelete;
      if (datatoDelete.Any())
      {
        CallHelper.Call(OnRemoveCamera, this, datatoDelete.ToArray());
      }
      
    }

    /// <summary>
    /// Устанавливает список камер, которые содержатся в таблице без заполнения выпадающего списка камер, нужно обратить особое внимание на этот метод, его объектами являются первые два поля из dataGridView
    /// </summary>
    public KeyValuePair<string, string>[] UsingCameras
    {
      set
      {
        // A fresh table is built each time, so delete checks from the previous table are lost.
        var table = new DataTable();
        table.Columns.Add(NAME_FIELD, typeof(string));
        table.Columns.Add(SOURCE_FIELD, typeof(string));
        table.Columns.Add(DELETE_FIELD, typeof(bool));
        value.ForEach(o => 
          {
            var row = table.NewRow(); 
            // The indexes follow the order in which the columns were added. For example, ("Cam1",
            // "src1") becomes name Cam1, source src1 and delete false.
            row[0] = o.Key; 
            row[1] = o.Value;
            row[2] = false;
            table.Rows.Add(row);
          }
          );
         _dataGridView.DataSource = table;
        CallHelper.Call(OnHaveSourcesChanged, this, table.Rows.Count > 0);
      }
    }
    /// <summary>
    /// Камеры, которые можно выбрать не добавляя в dataGridView
    /// </summary>
    public KeyValuePair<string, string>[] Cameras
    {
      set
      {
        _cameraComboBox.DataSource = value;
        // An empty array disables both the drop-down and the add button.
        _cameraComboBox.Enabled = _cameraComboBox.Items.Count > 0;
        _btnAdd.Enabled = _cameraComboBox.Items.Count > 0;
      }
    }

    private void _dataGridView_SelectionChanged(object sender, EventArgs e)
    {
      // MultiSelect is off and selection is by full row, so at most one row is selected.
      if (_dataGridView.SelectedRows.Count > 0)
      {
        var ret = new KeyValuePair<string, string>(
          _dataGridView.SelectedRows[0].Cells[NAME_FIELD].Value.ToString(),
          _dataGridView.SelectedRows[0].Cells[SOURCE_FIELD].Value.ToString());
        CallHelper.Call(OnSelectCamera, this, ret);
      }
    }


  }
}

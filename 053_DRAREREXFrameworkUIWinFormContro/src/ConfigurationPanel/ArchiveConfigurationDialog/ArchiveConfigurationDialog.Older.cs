using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	/// <summary>
	/// The older camera-by-archive grid (IArchiveConfigurationDialog.Older.cs): the grid and the selected binding's
	/// properties are made in the main panel the first time they are filled.
	/// </summary>
	public partial class ArchiveConfigurationDialog
	{
		private CrossMappingGridView _camerasToArchivesGrid;
		private PropertyGrid _linkedCameraToArchivePropertyGrid;

		public event DataEventHandler<CrossMappingCellLocation> SelectedCameraToArchiveBindingChanged;

		public CrossMappingCellLocation SelectedPairArchiveAndCamera
		{
			get
			{
				var cell = _camerasToArchivesGrid?.CurrentCell;
				return cell == null
					? CrossMappingCellLocation.Empty
					: CrossMappingCellLocation.CreateSpecifiedCellIndex(cell.RowIndex, cell.ColumnIndex);
			}
		}

		public void ReinitializeArchivesToCamerasLinking(string hostName, int columnCount, IEnumerable<Bitmap[]> data,
			IList<string> archiveNames, bool toPreserveCurrentSelection)
		{
			var grid = camerasToArchivesGrid;
			grid.FillWith(columnCount, data, toPreserveCurrentSelection);
			if (grid.Rows.Count == 0)
				return;

			// The header row's pictures carry no text: the corner cell tells the host, each archive cell its name.
			grid.Rows[0].Cells[0].ToolTipText = hostName;
			for (int i = 0; i < archiveNames.Count && i + 1 < grid.Columns.Count; i++)
				grid.Rows[0].Cells[i + 1].ToolTipText = archiveNames[i];
		}

		public void UpdateCameraToArchiveImage(CrossMappingCellLocation cellLocation, Bitmap image)
		{
			_camerasToArchivesGrid?.UpdateImageInSpecifiedIndex(cellLocation, image);
		}

		public void ReinitializeLinkedCameraToArchiveProperties(IDisplayableObject displayableObject, IBaseObjectDescriptor descriptor)
		{
			linkedCameraToArchivePropertyGrid.SelectedObject = displayableObject == null ? null : descriptor;
		}

		private CrossMappingGridView camerasToArchivesGrid
		{
			get
			{
				if (_camerasToArchivesGrid == null)
				{
					_camerasToArchivesGrid = new CrossMappingGridView { Dock = DockStyle.Fill };
					_camerasToArchivesGrid.CurrentCellChanged += camerasToArchivesGrid_CurrentCellChanged;
					MainPanel.Controls.Add(_camerasToArchivesGrid);
					_camerasToArchivesGrid.BringToFront();
				}
				return _camerasToArchivesGrid;
			}
		}

		private PropertyGrid linkedCameraToArchivePropertyGrid
		{
			get
			{
				if (_linkedCameraToArchivePropertyGrid == null)
				{
					_linkedCameraToArchivePropertyGrid = new PropertyGrid { Dock = DockStyle.Bottom, ToolbarVisible = false };
					MainPanel.Controls.Add(_linkedCameraToArchivePropertyGrid);
				}
				return _linkedCameraToArchivePropertyGrid;
			}
		}

		private void camerasToArchivesGrid_CurrentCellChanged(object sender, EventArgs e)
		{
			SelectedCameraToArchiveBindingChanged?.Invoke(this, new DataEventArgs<CrossMappingCellLocation>(SelectedPairArchiveAndCamera));
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog
{
	/// <summary>
	/// Grid of images at the crossings of two sets (cameras and archives).
	/// </summary>
	public interface ICrossMappingGridView
	{
		/// <summary>
		/// Each array of data is one row of columnCount images.
		/// </summary>
		void FillWith(Int32 columnCount, IEnumerable<Bitmap[]> data, Boolean toPreserveCurrentSelection);

		void UpdateImageInSpecifiedIndex(CrossMappingCellLocation specifiedCellLocation, Bitmap newValue);
	}
}

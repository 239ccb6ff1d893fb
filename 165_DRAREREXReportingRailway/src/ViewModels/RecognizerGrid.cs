/*
 * Holds the grid's data as one string and offers two helpers. One gives a column's display name by
 * looking up "GridColumn" plus the column name in the resources. The other tests a column against
 * a fixed hidden set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DRAREREX.Reporting.Railway.ViewModels
{
    public class RecognizerGrid
    {
        private const String GRID_COLUMN_PREFIX = "GridColumn";

        private static readonly HashSet<String> _hideColumnsList = new HashSet<String> 
        {
            "FrameId",
            "Detector",
            "CameraId",
            "Fraction"
        };

		public String Data { get; set; }

        /// <summary>
        /// Example: "Speed" looks up "GridColumnSpeed"; a null or empty result returns "Speed"
        /// unchanged.
        /// </summary>
        private static String translateColName(String s)
        {
            String localizedName = Resources.ResourceManager.GetString(GRID_COLUMN_PREFIX + s);
            if (!String.IsNullOrEmpty(localizedName))
            {
                return localizedName;
            }
            return s;
        }
        
        private static Boolean isHiddenColumn(String s)
        {
            return _hideColumnsList.Contains(s);
        }
    }
}

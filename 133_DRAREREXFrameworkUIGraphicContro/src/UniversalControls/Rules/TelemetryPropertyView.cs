/*
 * Shows telemetry names in a tree combo, filling its items asynchronously from a
 * TelemetryDataSource whenever such a source is assigned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
	public class TelemetryPropertyView : TreeComboPropertyView<string>
	{
		private IEnumerable<TreeItemDescription> _treeItems;

		public TelemetryPropertyView()
		{
			Caption = StringResources.AutomaticRule_GoToPreset_TelemetryNameFieldName;
		}

	    /// <summary>
	    /// Yields null when the data object is not a TelemetryDataSource, which stops the load.
	    /// </summary>
	    protected TelemetryDataSource Source => DataSourceObject as TelemetryDataSource;
		
		public override object DataSource
		{
		    set
		    {
		        base.DataSource = value;
		        if (Source == null)
		            return;
                // The load is started but not awaited; the task is handed to
                // CallHelper.AddTaskExceptionLogging.
                CallHelper.AddTaskExceptionLogging(UpdateItemsAsync());
            }
		}
        
		public async Task UpdateItemsAsync()
		{
			if (Source?.SelectAsync == null)
				return;
			// Assigning the result to Items makes the base combo rebuild, unless the items equal
			// the current ones.
			_treeItems = await Source.SelectAsync().ConfigureAwait(true);
            Items = _treeItems;
		}
	}
}

/*
 * Moves a PropertyGrid's splitter to x by reflection, reading the grid's non-public gridView field
 * and invoking its non-public MoveSplitterTo. Any failure is passed to Guard.RegisterException
 * rather than thrown.
 */
using System;
using System.Reflection;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.WinFormControls {
	public class PropertyGridManipulator {

		public static void MoveSplitter( System.Windows.Forms.PropertyGrid propertyGrid, Int32 x ) {
			try {
				object grid = typeof( System.Windows.Forms.PropertyGrid ).InvokeMember( "gridView",
					BindingFlags.GetField | BindingFlags.Instance | BindingFlags.NonPublic,
					null,
					propertyGrid,
					null );

				grid.GetType().InvokeMember( "MoveSplitterTo",
					BindingFlags.InvokeMethod | BindingFlags.Instance | BindingFlags.NonPublic,
					null,
					grid,
					new object[] { x } );
			} catch ( Exception e ) {
				Guard.RegisterException( e, "Cannot move splitter in property grid" );
			}
		}
	}
}

/*
 * Maps seven MoveDirection values to Windows Forms cursors, pairing each resize axis with the
 * matching sizing arrow; a direction with no entry makes the dictionary indexer throw
 * KeyNotFoundException.
 */
using DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures
{
    public static class FigureCursors
    {
        /// <summary>
        /// One static dictionary shared by all callers.
        /// </summary>
        public static readonly Dictionary<MoveDirection, Cursor> ByMoveDirection = new Dictionary<MoveDirection, Cursor>
        {
            { MoveDirection.NONE, Cursors.Default },
            { MoveDirection.UP_DOWN, Cursors.SizeNS },
            { MoveDirection.LEFT_RIGHT, Cursors.SizeWE },
            { MoveDirection.UP_LEFT, Cursors.SizeNWSE },
            { MoveDirection.UP_RIGHT, Cursors.SizeNESW },
            { MoveDirection.ALL, Cursors.SizeAll },
            { MoveDirection.ROTATE, Cursors.Hand }
        };
    }
}

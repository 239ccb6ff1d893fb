/*
 * Holds the custom cursors for drag, copy, hand and rotate as settable properties. They have no
 * defaults, so each stays null until assigned.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.Component {
    [Serializable]
    public class CustomCursors : ICustomCursors {
        #region ICustomCursors Members

        public Cursor DragHand {
            get;
            set;
        }
        public Cursor DragCopy {
            get;
            set;
        }

        public Cursor Hand {
            get;
            set;
        }

        public Cursor Rotate {
            get;
            set;
        }

        #endregion
    }
}

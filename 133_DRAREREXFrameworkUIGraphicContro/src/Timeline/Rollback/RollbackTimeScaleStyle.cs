/*
 * Holds the alert bitmap and the TimePointFont theme font; RollbackTimeScale starts with an empty
 * instance.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;
using DRAREREX.Framework.UI.Utility.Theme;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.Rollback
{
    [Serializable]
    public class RollbackTimeScaleStyle : IRollbackTimeScaleStyle
    {
        public Bitmap AlertImage { get; set; }

        public ThemeFont TimePointFont { get; set; }
    }
}

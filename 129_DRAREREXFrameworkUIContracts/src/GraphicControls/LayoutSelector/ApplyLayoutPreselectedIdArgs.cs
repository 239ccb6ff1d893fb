/*
 * Extends the layout-apply arguments with a second, preselected layout identifier. The base class
 * keeps the applied layout id and the camera range.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.LayoutSelector
{
    public class ApplyLayoutPreselectedIdArgs : ApplyLayoutArgs
    {
        #region Properties

        public Guid PreselectedLayoutId
        {
            get; 
            private set; 
        }

        #endregion


        #region Constructions

        /// <summary>
        /// The parameter order differs from the base constructor: the camera range comes last,
        /// after both identifiers.
        /// </summary>
        public ApplyLayoutPreselectedIdArgs(Guid layoutId, Guid preselectedLayoutId, NumberRange cameraRange)
            : base(layoutId, cameraRange)
        {
            PreselectedLayoutId = preselectedLayoutId;
        }

        #endregion
    }
}

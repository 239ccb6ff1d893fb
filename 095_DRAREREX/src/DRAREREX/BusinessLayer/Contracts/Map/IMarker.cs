/*
 * A serializable, editable map marker for a named component in a domain. It is placed both by a 2D
 * position and by a 3D relative position, and each has its own change event. ChangePosition takes
 * a notify flag as well as the new point.
 */
using System;
using System.Runtime.Serialization;
using Axiom.Math;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface IMarker : ISerializable, ISupportEditingStatus
    {
        #region == Properties ==

        System.Drawing.PointF Position { get; set; }

        Vector3 RelativePosition { get; set; }

        void ChangePosition(System.Drawing.PointF pos, bool notify);

        bool DisplayTitle { get; set; }

        string ComponentName { get; set; }

        string Domain { get; set; }

        /// <summary>
        /// Declared with new, this hides the EditingStatus member inherited from
        /// ISupportEditingStatus and makes it settable on the marker.
        /// </summary>
        new EditingStatus EditingStatus { get; set; }
        #endregion

        #region == Events ==

        event EventHandler PositionChanged;

        event EventHandler RelativePositionChanged;

        event EventHandler LatLngPositionChanged;
        #endregion

        #region == Atributes ==

        void ChangeRelativePosition(Vector3 pos);

        #endregion

    }
}

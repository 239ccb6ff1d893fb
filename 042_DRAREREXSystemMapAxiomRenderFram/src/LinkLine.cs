/*
 * Mutable holder for link line data: a camera name, a start point, a target point and the current
 * moving light position, each an auto-property with no checks.
 */
using System.Drawing;
using DRAREREX.System.Map.Contracts;

namespace DRAREREX.System.Map.AxiomRenderFramework
{
    internal class LinkLine: ILinkLine
    {
        #region ILinkLine Members

        public string CameraName
        {
            get;
            set;
        }

        public Point StartPoint
        {
            get;
            set;
        }

        public Point MovingLightPosition
        {
            get;
            set;
        }

        public Point TargetPoint
        {
            get;
            set;
        }
        #endregion
    
}
}

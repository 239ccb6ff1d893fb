/*
 * Orders configuration-panel objects. Nulls come first. Across types, device groups come first,
 * cameras and IP servers next (ranked together by DisplayId), other types follow in enum order,
 * and search objects come last. Within one type, objects are ranked by DisplayId and then by
 * display name in ordinal order.
 */
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public class DisplayableObjectComparer : IComparer<IDisplayableObject>
    {
        public int Compare(IDisplayableObject x, IDisplayableObject y)
        {
            // Two nulls compare equal, and a null sorts before any object.
            if(x == null)
            {
                if(y == null)
                {
                    return 0;
                }
                return -1;
            }

            if(y == null)
            {
                return 1;
            }

            // A macro, or two device groups, compare by a DisplayId parsed from the display name.
            // This branch applies only when both objects have the same one of these types.
            if ((y.Type == DisplayableObjectType.Macro && x.Type == DisplayableObjectType.Macro) ||
                (y.Type == DisplayableObjectType.DeviceGroup && 
                x.Type == DisplayableObjectType.DeviceGroup))
            {
                var idOfX = new DisplayId(x.DisplayName);
                var idOfY = new DisplayId(y.DisplayName);

                return idOfX.CompareTo(idOfY);
            }

            // Types differ here. For example, a camera against an IP server is ranked by DisplayId
            // as if both had the same type, a camera against a search object returns -1, and two
            // types with no rule below fall back to their enum order.
            var cresult = x.Type.CompareTo(y.Type);
            if(cresult != 0)
            {
                if(x.Type == DisplayableObjectType.DeviceGroup)
                {
                    return -1;
                }
                if (y.Type == DisplayableObjectType.DeviceGroup)
                {
                    return 1;
                }
                if(x.Type.In(DisplayableObjectType.Camera, DisplayableObjectType.IpServer) &&
                    y.Type.In(DisplayableObjectType.Camera, DisplayableObjectType.IpServer))
                {
                    return comparerByDisplayId(x, y);
                }
                if (x.Type == DisplayableObjectType.SearchObject)
                {
                    return 1;
                }
                if (y.Type == DisplayableObjectType.SearchObject)
                {
                    return -1;
                }
                if(x.Type.In(DisplayableObjectType.Camera, DisplayableObjectType.IpServer))
                {
                    return -1;
                }
                if (y.Type.In(DisplayableObjectType.Camera, DisplayableObjectType.IpServer))
                {
                    return 1;
                }
                return cresult;
            }
            return comparerByDisplayId(x, y);
        }


        /// <summary>
        /// Ties on DisplayId are broken by an ordinal, case-sensitive name comparison, so distinct
        /// names never compare equal.
        /// </summary>
        private int comparerByDisplayId(IDisplayableObject x, IDisplayableObject y)
        {
            var cmpResult = x.DisplayId.CompareTo(y.DisplayId);
            return cmpResult == 0 ? string.Compare(x.DisplayName, y.DisplayName, System.StringComparison.Ordinal) : cmpResult;
        }

    }
}

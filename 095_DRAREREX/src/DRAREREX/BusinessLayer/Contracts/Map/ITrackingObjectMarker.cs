/*
 * A map marker for a tracked object, with a number, an object id and an object type.
 */
using Norvivio.Bl.Metadata;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface ITrackingObjectMarker : IMarker
    {
        #region == Properties ==
        
        int Num { get; }

        string ObjectId { get; }

        ObjectType ObjectType { get; }
        #endregion
    }
}

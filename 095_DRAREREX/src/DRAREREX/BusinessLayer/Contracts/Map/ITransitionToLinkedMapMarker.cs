/*
 * A map marker that holds the Guid of another map it links to.
 */
using System;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.Contracts.Map
{
    public interface ITransitionToLinkedMapMarker : IMarker
    {
        #region == Properties ==

        Guid LinkedMap { get; set; } 

        #endregion
    }
}

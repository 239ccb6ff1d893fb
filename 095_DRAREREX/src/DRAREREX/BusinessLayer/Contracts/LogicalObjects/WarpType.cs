/*
 * Lists the projections a warp can use: plane, cylindrical, spherical, fisheye, stereographic,
 * compressed-plane and Panini variants in landscape and portrait forms, and two Mercator forms.
 */
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// Values are implicit and start at zero, so inserting a member renumbers every member after it
    /// in serialized data.
    /// </summary>
    [Serializable]
    public enum WarpType
    {
        WarpPlane,
        WarpCylindrical,
        WarpSpherical,
        WarpFisheye,
        WarpStereographic,

        WarpCompressedPlaneA2B1,
        WarpCompressedPlaneA15B1,
        WarpCompressedPlanePortraitA2B1,
        WarpCompressedPlanePortraitA15B1,

        WarpPaniniA2B1,
        WarpPaniniA15B1,
        WarpPaniniPortraitA2B1,
        WarpPaniniPortraitA15B1,

        WarpMercator,
        WarpTransverseMercator
    }
}

/*
 * Serializable, with explicit values so that reordering members keeps each number. Each attribute
 * gives the key of a localized display name.
 */
using System;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    [Serializable]
    public enum CameraStreamQuality
    {
        [LocalizableDisplayName("CameraStreamQuality_High")]
        High = 0,
        [LocalizableDisplayName("CameraStreamQuality_Low")]
        Low = 1,
        [LocalizableDisplayName("CameraStreamQuality_Adaptive")]
        Adaptive = 2,
    }
}

/*
 * Lists the three grouping types of displayable objects. The array field is readonly, but its
 * elements can still be replaced.
 */
namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
    public static class DisplayableObjectTypeHelper
    {
        public static readonly DisplayableObjectType[] GroupTypes =
        {
            DisplayableObjectType.CameraGrouping,
            DisplayableObjectType.AcfaGrouping,
            DisplayableObjectType.TextEventSourceGrouping,
        };
    }
}

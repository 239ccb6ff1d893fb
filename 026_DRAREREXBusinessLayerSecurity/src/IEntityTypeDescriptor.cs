using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// The nested descriptor an entity access row opens (camera, ACFA, folder, host, plug-in, macro mode): a
    /// parent descriptor resets it with its own role and rolls its editing status up.
    /// </summary>
    public interface IEntityTypeDescriptor : IBaseObjectDescriptor
    {
        bool HasChildren { get; }

        void ResetProperties();
    }
}

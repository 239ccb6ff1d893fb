/*
 * Identifies a status host by name; IsHostNameEqual checks a given name against it.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public interface IStatusHostContainer
    {
        string Name { get; }
        bool IsHostNameEqual( string name );
    }
}

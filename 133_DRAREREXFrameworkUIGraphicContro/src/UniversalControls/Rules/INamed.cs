/*
 * Declares a contract for objects that report their name through a method.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public interface INamed
    {
        string GetName();
    }
}

/*
 * Plain holder pairing arbitrary header content with an optional width.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class BandHeader
    {
        public object Content;
        public int? Width;
        
    }
}

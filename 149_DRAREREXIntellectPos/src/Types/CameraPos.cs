/*
 * Links a camera id to a POS id, both held as strings.
 */
namespace DRAREREX.Intellect.Pos.Types
{
    public class CameraPos
    {
        public string CameraId { get; set; }
        public string PosId { get; set; }
    }
}

/*
 * Wraps a byte array in a settable property so it can be passed around as an object.
 */
namespace DRAREREX.Intellect.DataTypes
{
    public class ByteArray
    {
        public byte[] data { get; set; }
    }
}

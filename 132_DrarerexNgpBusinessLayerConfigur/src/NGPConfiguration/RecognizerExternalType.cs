/*
 * Enumerates three external recognizer kinds numbered zero to two, with FaceCubePlus at zero.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration
{
    public enum RecognizerExternalType
    {
        FaceCubePlus = 0,
        FaceRealtime = 1,
        FaceCubePlus_v1 = 2
    }
}

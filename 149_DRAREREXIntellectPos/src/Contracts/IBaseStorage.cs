/*
 * Storage contract that maps a camera id to an Intellect IP address string.
 */
using System.Resources;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IBaseStorage
    {
        string GetCameraIntellectIpAddress(string camId);
    }
}

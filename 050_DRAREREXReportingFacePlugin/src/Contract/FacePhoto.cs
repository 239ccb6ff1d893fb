/*
 * Carries one photo: its Guid key, image bytes and server name.
 */
using System;

namespace DRAREREX.Reporting.FacePlugin.Contract
{
    public class FacePhoto
    {
        public Guid Uid { get; set; }
        public byte[] Image { get; set; }
        public string Server { get; set; }
    }
}

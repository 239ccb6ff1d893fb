/*
 * Returns the Guid under which an uploaded photo was stored.
 */
using System;

namespace DRAREREX.Reporting.FacePlugin.Models.Api
{
    public class UploadInfo
    {
        public Guid PhotoId { get; set; }
    }
}

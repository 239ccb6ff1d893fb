/*
 * Carries a request to close the additional monitor window covering a given screen area on a named
 * host, and writes and reads its bounds through SerializationInfo alongside the base command's own
 * entries.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;

using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common.VideoWalls
{
    [Serializable]
    public class CloseAdditionalMonitorCommand : BaseVideoWallCommand
    {
        private const string ENTRY_BOUNDS = "bounds";

        public RectangleF Bounds
        {
            get;
            private set;
        }

        public CloseAdditionalMonitorCommand(int ppid, string hostName, RectangleF bounds)
            : base(ppid, hostName)
        {
            Bounds = bounds;
        }

        protected CloseAdditionalMonitorCommand(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // With no SerializationInfo the base constructor has still run, and Bounds keeps its
            // default empty rectangle.
            if (info == null)
            {
                return;
            }

            Bounds = info.TryGetValue<RectangleF>(ENTRY_BOUNDS);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_BOUNDS, Bounds);
        }
    }
}

/*
 * Carries a video wall request to show a layout in a given screen area on a named host, and writes
 * it to and reads it from SerializationInfo entries. The base class handles ppid and host name.
 * This class adds the bounds and the layout, plus an optional map and its image stream that are
 * set after construction.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;

using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common.VideoWalls
{
    [Serializable]
    public class ChangeLayoutCommand : BaseVideoWallCommand
    {
        /// <summary>
        /// These keys are shared by GetObjectData and the deserializing constructor, so renaming
        /// one breaks reading data written with the other.
        /// </summary>
        private const string ENTRY_BOUNDS = "bounds";
        private const string ENTRY_LAYOUT = "layout";
        private const string ENTRY_MAP = "map";
        private const string ENTRY_MAP_IMAGE_DATA = "map_image_data";

        public RectangleF Bounds
        {
            get;
            private set;
        }

        public ILayout Layout
        {
            get;
            private set;
        }

        /// <summary>
        /// Map and MapImageData are not set by the public constructor. They stay null unless a
        /// caller assigns them before serialization.
        /// </summary>
        public IMap Map
        {
            get;
            set;
        }

        public Stream MapImageData
        {
            get;
            set;
        }

        public ChangeLayoutCommand(int ppid, string hostName, RectangleF bounds, ILayout layout)
            : base(ppid, hostName)
        {
            Bounds = bounds;
            Layout = Guard.ArgumentNotNull(layout, ENTRY_LAYOUT);
        }

        protected ChangeLayoutCommand(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                return;
            }

            Bounds = info.TryGetValue<RectangleF>(ENTRY_BOUNDS);
            Layout = info.TryGetValue<ILayout>(ENTRY_LAYOUT);
            Map = info.TryGetValue<IMap>(ENTRY_MAP);
            MapImageData = info.TryGetValue<Stream>(ENTRY_MAP_IMAGE_DATA);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_BOUNDS, Bounds);
            info.AddValue(ENTRY_LAYOUT, Layout);
            info.AddValue(ENTRY_MAP, Map);
            info.AddValue(ENTRY_MAP_IMAGE_DATA, MapImageData);
        }
    }
}

/*
 * Holds a metadata zone as a type name and a list of points, set once in the constructor. The list
 * is stored as given, so later changes to it show through.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.OpenGL
{
    public class VideoDataMetadataZone : IVideoDataMetadataZone
    {
        public VideoDataMetadataZone(string typeName, IList<PointF> points)
        {
            TypeName = typeName;
            Points = points;
        }

        public IList<PointF> Points { get; private set; }
        public string TypeName { get; private set; }
    }
}

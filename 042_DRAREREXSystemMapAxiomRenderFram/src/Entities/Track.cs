/*
 * Builds one mesh for a path through video camera markers, with a round dot at each camera and a
 * line between cameras that follow each other. Arrow heads on the lines show which way the path
 * runs. AddCameras turns each pair of consecutive cameras into an undirected segment, keyed by
 * their indices in _cams, and records which directions were seen. When anything changes,
 * UpdateCameras regenerates all geometry from _cams and _segments. Lines, dots and arrows share
 * one vertex list but keep separate index lists, which updateMesh sends to two submeshes with
 * different materials. Passing null clears all state.
 */
using Axiom.Core;
using Axiom.Graphics;
using Axiom.Math;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using DRAREREX.System.Map.Contracts.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.System.Map.AxiomRenderFramework.Entities
{
    internal class Track : SceneEntityBase
    {
        /// <summary>
        /// An undirected pair of camera indices with Index0 &lt; Index1; Forward marks travel seen
        /// from Index0 to Index1, and Backward marks the reverse.
        /// </summary>
        private sealed class Segment
        {
            public int Index0;
            public int Index1;
            public bool Forward;
            public bool Backward;

            public bool AddDirection(bool forward)
            {
                if (!forward)
                    return setDirection(ref Backward);

                return setDirection(ref Forward);
            }

            /// <summary>
            /// Returns true only the first time a direction is set, so a repeated traversal of a
            /// segment in the same direction does not count as a change.
            /// </summary>
            private bool setDirection(ref bool recorded)
            {
                if (!recorded)
                    return recorded = true;

                return false;
            }
        }

        private readonly List<VideoCameraMarkerEntity> _cams = new List<VideoCameraMarkerEntity>();
        private readonly List<Segment> _segments = new List<Segment>();

        public Track(MapScene scene)
            : base(scene)
        {
            CreateEntity(RenderQueueGroupID.One);
        }

        /// <summary>
        /// Cameras and segments accumulate across calls, and a non-null list never removes any. For
        /// example, [A, B, A] yields one segment (0,1) with both directions. A list with fewer than
        /// two cameras changes nothing.
        /// </summary>
        public void AddCameras(List<VideoCameraMarkerEntity> cams)
        {
            var isChanged = false;
            if (cams != null)
            {
                for (int i = 1; i < cams.Count; i++)
                {
                    isChanged |= addSegment(cams[i - 1], cams[i]);
                }
            }
            else
            {
                // Only a null list clears, and it triggers a rebuild only if there was something
                // to clear.
                if (_cams.Any())
                {
                    isChanged = true;
                    _cams.Clear();
                    _segments.Clear();
                }
            }

            if (isChanged)
                UpdateCameras();
        }

        private bool addSegment(VideoCameraMarkerEntity cam0, VideoCameraMarkerEntity cam1)
        {
            var index0 = getCamIndex(cam0);
            var index1 = getCamIndex(cam1);
            if (index1 == index0)
                return false;

            // Sorting the indices lets A→B and B→A share one segment. For example, with A at 0 and
            // B at 1, the pair (B, A) becomes (0,1) with Backward set.
            bool forward = index0 < index1;
            if (!forward)
                MathHelper.Swap(ref index0, ref index1);

            var segment = getSegment(index0, index1);
            return segment.AddDirection(forward);
        }

        private Segment getSegment(int index0, int index1)
        {
            // Linear search; when no segment matches, a new one is added with no direction
            // recorded yet.
            foreach (var segment in _segments)
            {
                if (segment.Index0 == index0 && segment.Index1 == index1)
                    return segment;
            }

            var result = new Segment
            {
                Index0 = index0,
                Index1 = index1
            };
            _segments.Add(result);
            return result;
        }

        private int getCamIndex(VideoCameraMarkerEntity camera)
        {
            var index = _cams.IndexOf(camera);
            if (index >= 0)
                return index;

            _cams.Add(camera);
            return _cams.Count - 1;
        }

        private void addSegment(ShapeBuilder builder, ShapeBuilder arrowBuilder,
            Segment segment, double lineWidth, double arrowLength)
        {
            var p0 = _cams[segment.Index0].LocalPosition;
            var p1 = _cams[segment.Index1].LocalPosition;
            var d = p1 - p0;

            // Arrows are drawn only on segments longer than four arrow lengths; shorter ones get a
            // plain line.
            if (d.Length > arrowLength * 4)
            {
                var center = (p0 + p1) / 2;
                d.Normalize();

                // With one direction, the arrow is centred on the midpoint. With both, each arrow
                // runs outward from the centre. For example, with an arrow length of 22, a single
                // direction gives a0 = -11 and a1 = 11, while both give a0 = 0 and a1 = 22.
                double a0 = segment.Forward && segment.Backward ? 0 : -arrowLength / 2;
                double a1 = a0 + arrowLength;

                if (segment.Forward)
                    arrowBuilder.AddLine(center + d * a0, center + d * a1, lineWidth);

                if (segment.Backward)
                    arrowBuilder.AddLine(center - d * a0, center - d * a1, lineWidth);

                // Each line half stops at the far end of its arrow, so the lines leave the span
                // from -a1 to +a1 around the centre to the arrow geometry.
                builder.AddLine(p0, center - d * a1, lineWidth);
                builder.AddLine(p1, center + d * a1, lineWidth);
            }
            else
                builder.AddLine(p0, p1, lineWidth);
        }

        public void UpdateCameras()
        {
            var vertices = new List<Vertex3>();
            var builder = new ShapeBuilder(vertices);
            var arrowBuilder = new ShapeBuilder(vertices)
            {
                Mapper = new TextureMapper(new Vertex(1.375, 1))
            };

            // The sizes are divided by PixelScaleFactor; at a factor of 2 the line width is 8 and
            // the arrow length 11.
            double lineWidth = 16d / Scene.PixelScaleFactor;
            double arrowLength = 22d / Scene.PixelScaleFactor;

            _segments.ForEach(segment => addSegment(builder, arrowBuilder, segment, lineWidth, arrowLength));
            _cams.ForEach(cam =>
            {
                // A full circle of 20 segments with diameter lineWidth is drawn at each camera.
                builder.AddCircle(cam.LocalPosition, lineWidth / 2, 20, 0, 2 * Math.PI);
            });

            //insert stubs if no indices in the builders
            if (!arrowBuilder.Indices.Any())
                arrowBuilder.Indices.AddRange(new[] { 0, 0, 0 });

            // A line is added for every segment and a circle for every camera, so empty line
            // indices mean no vertices at all. One zero vertex is supplied for the stub triangles
            // of both submeshes.
            if (!builder.Indices.Any())
            {
                builder.Indices.AddRange(new[] { 0, 0, 0 });
                vertices = new List<Vertex3> { Vector3.Zero };
            }

            updateMesh(vertices, builder.Indices, arrowBuilder.Indices);
        }

        private void updateMesh(List<Vertex3> vertices, List<int> indices, List<int> arrowIndices)
        {
            var mesh = Entity.Mesh;
            // Nothing is updated while the entity has no mesh.
            if (mesh == null)
                return;

            mesh.SetupVertexData(true, true, true, false);
            mesh.SetVertices(vertices);

            // Submesh 0 holds the arrows and submesh 1 the lines and dots; both index the same
            // vertex list.
            mesh.SetSubmesh(0, arrowIndices, OperationType.TriangleList,
                MaterialManager.Instance.GetTexturedMaterial("Map.Entities.Preview.TrackArrow2"), null);
            mesh.SetSubmesh(1, indices, OperationType.TriangleList,
                MaterialManager.Instance.GetTexturedMaterial("Map.Entities.Preview.Track"), Entity);
        }
    }
}

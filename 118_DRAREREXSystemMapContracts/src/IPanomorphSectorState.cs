/*
 * Video texture renderer for a panomorph sector that also holds a dewarp controller and panomorph
 * settings. It keeps mesh data as an index array and a list of pairs, each made of a 3D position
 * and a 2D vector. VertexArrayUpdated and PanomorphSupportUpdated announce changes to the mesh and
 * to IsPanomorphSupported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;
using Axiom.Math;

namespace DRAREREX.System.Map.Contracts
{
    public interface IPanomorphSectorState : IVideoTextureRenderer
    {
        IDewarpController DewarpController { get; }
        IImmervisionPanomorphSettings PanomorphSettings { get; }
        int[] Indexes { get; }
        IList<Pair<Vector3, Vector2>> Vertexes { get; }
        bool IsPanomorphSupported { get; }

        event EventHandler VertexArrayUpdated;
        event EventHandler PanomorphSupportUpdated;

        void ReinitSettings();
    }
}

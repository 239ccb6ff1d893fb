/*
 * Edits an axis-aligned box held as two corner vertices. GetMoveDirection classifies the pointer
 * as a corner, edge, interior or outside hit against Contour, and BeginChange uses the same tests
 * to register dependencies that either drag single coordinates or move both corners. The base
 * Change then feeds corrected pointer positions to those dependencies. Edge drags pin
 * SavedDirection until EndChange.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures
{
    public class RectangleFigure : AbstractFigure<Box>
    {
        public RectangleFigure()
        {
            State = Box.NORMALIZED.Copy;
        }

        protected override Box CopyState(Box state)
        {
            return state.Corrected;
        }

        public override MoveDirection GetMoveDirection(Vertex point, Vertex threshold)
        {
            // Pinned during an edge drag, so the cursor stays fixed until EndChange resets it.
            if (SavedDirection != MoveDirection.NONE)
            {
                return SavedDirection;
            }

            point = CorrectPoint(point);
            List<Vertex> contour = Contour;

            int index;

            index = contour.FindVertex(point, threshold);
            if (index != -1)
            {
                return Vector2DiagonalDirection(
                    contour[index] - State.Center);
            }

            index = contour.FindEdge(point, threshold, true);
            if (index != -1)
            {
                // Contour edges starting at indices 0 and 2 keep Y constant, so even indices
                // resize vertically.
                return (index % 2 == 0)
                           ? MoveDirection.UP_DOWN
                           : MoveDirection.LEFT_RIGHT;
            }

            return (point & State)
                       ? MoveDirection.ALL
                       : MoveDirection.NONE;
        }

        public override void BeginChange(Vertex point, Vertex threshold)
        {
            base.BeginChange(point, threshold);

            point = CorrectPoint(point);
            List<Vertex> contour = Contour;

            if (contour.FindVertex(point, threshold) != -1 ||
                contour.FindEdge(point, threshold, true) != -1)
            {
                // For each axis i, the first corner within threshold[i] of the point (First before
                // Second) gets that coordinate bound to the pointer; near a corner both axes bind,
                // near an edge only one does.
                for (int i = 0; i < 2; ++i)
                    for (int j = 0; j < 2; ++j)
                        if (point.Near(State[j], i, threshold[i]))
                        {
                            addCoordDependency(State[j], i); // x or y
                            break;
                        }
                // Only edge directions are saved; corner drags recompute their diagonal on each
                // query.
                var currentDirection = GetMoveDirection(point, threshold);
                if (currentDirection == MoveDirection.LEFT_RIGHT || currentDirection == MoveDirection.UP_DOWN)
                {
                    SavedDirection = currentDirection;
                }
            }
            else if (point & State)
            {
                // Both corners keep their offset from the grab point, and the box correction
                // limits how far the box can shift.
                for (int i = 0; i < 2; ++i)
                    addMovingDependency(State[i], point);

                AddBoundingBoxCorrection(point, State);
            }
        }

        private void addCoordDependency(Vertex vertex, int coord)
        {
            Dependencies.Add(
                v => { vertex[coord] = v[coord]; });
        }

        private void addMovingDependency(Vertex vertex, Vertex point)
        {
            // A corner at (0.2,0.3) grabbed at (0.5,0.5) gives delta (-0.3,-0.2); a pointer at
            // (0.6,0.7) then puts the corner at (0.3,0.5).
            Vertex delta = vertex - point;

            Dependencies.Add(
                v => vertex.Set(v + delta));
        }

        public List<Vertex> Contour
        {
            get
            {
                return new List<Vertex>
                           {
                               State.First,
                               new Vertex(State.Second.X, State.First.Y),
                               State.Second,
                               new Vertex(State.First.X, State.Second.Y)
                           };
            }
        }
    }
}

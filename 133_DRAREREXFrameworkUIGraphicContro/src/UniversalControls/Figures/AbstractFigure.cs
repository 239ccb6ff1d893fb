/*
 * Base for interactively edited figures: BeginChange snapshots the state and resets the edit
 * lists, each Change corrects the pointer through Corrections and applies it through Dependencies,
 * and EndChange keeps or restores the snapshot. Subclasses add their own entries after calling the
 * base BeginChange. An edit is in progress exactly while the snapshot is non-null.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility.Geometry;
using static DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures.MoveDirection;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Figures
{
    public abstract class AbstractFigure
    {
        /// <summary>
        /// Index k covers angles near k times PI/4, so both 0 and PI land on LEFT_RIGHT.
        /// </summary>
        private static readonly MoveDirection[] DIRECTIONS =
            { LEFT_RIGHT, UP_LEFT, UP_DOWN, UP_RIGHT };

        public abstract bool IsChanging { get; }

        public abstract void BeginChange(Vertex point, Vertex threshold);
        public abstract void Change(Vertex point);
        public abstract void EndChange(Boolean accept);

        public virtual Boolean IsValid
        {
            get { return true; }
        }

        public virtual MoveDirection GetMoveDirection(Vertex point, Vertex threshold)
        {
            return NONE;
        }

        protected readonly List<Action<Vertex>> Dependencies =
            new List<Action<Vertex>>();

        protected readonly List<Func<Vertex, Vertex>> Corrections =
            new List<Func<Vertex, Vertex>>();

        protected MoveDirection SavedDirection;

        protected void AddBoundingBoxCorrection(Vertex point, Box box)
        {
            Box allowedArea = new Box(
                point - box.First,
                point + Box.NORMALIZED.Second - box.Second);
            Corrections.Add(v => allowedArea.KeepIn(v));
        }

        protected Vertex CorrectPoint(Vertex point)
        {
            Corrections.ForEach(f => point = f(point));
            return point;
        }

        protected static MoveDirection Vector2Direction(Vertex vector)
        {
            // Folding Y to non-negative keeps Acos within 0..PI, so opposite vectors share a
            // direction.
            vector = vector.Normalized;
            if (vector.Y < 0)
            {
                vector *= -1;
            }
            double angle = Math.Acos(vector.X);
            // Acos gives NaN for inputs outside [-1, 1] or for NaN, and that case maps to NONE.
            if (Double.IsNaN(angle))
            {
                return NONE;
            }
            double delta = Math.PI / DIRECTIONS.Length;
            // Rounds to the nearest index: (0,-1) folds to (0,1), which gives angle PI/2, index 2
            // and UP_DOWN.
            int index = Convert.ToInt32(angle / delta);

            return DIRECTIONS[index % DIRECTIONS.Length];
        }
    }

    public abstract class AbstractFigure<TState> : AbstractFigure
        where TState : class
    {
        public TState State;

        private TState OriginalState;

        protected abstract TState CopyState(TState state);

        public override bool IsChanging
        {
            get
            {
                return OriginalState != null;
            }
        }

        public override void BeginChange(Vertex point, Vertex threshold)
        {
            OriginalState = CopyState(State);

            // Clears leftovers from an edit that never reached EndChange; the degenerate box added
            // next reduces the allowed area to zero through NORMALIZED.Second.
            Dependencies.Clear();
            Corrections.Clear();
            // it is needed at least to fix displayed square for one click changing
            AddBoundingBoxCorrection(point, new Box(point, point));
        }

        public override void Change(Vertex point)
        {
            if (!IsChanging)
            {
                return;
            }

            point = CorrectPoint(point);

            // The backup is taken after correction but before the dependencies run, so an invalid
            // step is undone on its own and State stays at its last valid position.
            TState backup = CopyState(State);

            Dependencies.ForEach(action => action.Invoke(point));

            if (!IsValid)
            {
                State = CopyState(backup);
            }
        }

        public override void EndChange(Boolean accept)
        {
            if (IsChanging)
            {
                // Reject restores the snapshot; with no edit in progress, only the lists and
                // SavedDirection are reset.
                State = CopyState(accept ? State : OriginalState);
            }
            OriginalState = null;

            Dependencies.Clear();
            Corrections.Clear();
            SavedDirection = NONE;
        }

        /// <summary>
        /// Opposite signs give UP_RIGHT; equal signs or a zero component give UP_LEFT.
        /// </summary>
        protected static MoveDirection Vector2DiagonalDirection(Vertex vector)
        {
            return (vector.X * vector.Y < 0)
                       ? UP_RIGHT
                       : UP_LEFT;
        }
    }
}

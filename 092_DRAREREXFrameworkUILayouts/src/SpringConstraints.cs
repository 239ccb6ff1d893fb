/*
 * Stores a component's layout springs along two axes, four edges per axis. On each axis, at most
 * two edges are recorded as set explicitly, oldest first. The other edges are derived lazily from
 * those two through null-propagating sum, difference and scale helpers, then cached. Setting an
 * edge updates that axis's history and, when an edge is evicted or re-set, clears every other edge
 * of the axis so stale derived springs are rebuilt on the next read.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts.Springs;

namespace DRAREREX.Framework.UI.Layouts
{
    /// <summary>Defines a grouping of <see cref="Spring">springs</see>, one for
    /// eash <see cref="Edge">visual edge</see> of a component.
    /// </summary>
    public class SpringConstraints
    {
        /// <summary>
        /// The edges cleared together when one axis's history changes.
        /// </summary>
        private static readonly Edge[] ALL_HORIZONTAL = { Edge.West, Edge.Width, Edge.East, Edge.HorizontalCenter };
        private static readonly Edge[] ALL_VERTICAL = { Edge.North, Edge.Height, Edge.South, Edge.VerticalCenter };
        private Spring _east;
        private Spring _height;
        private Spring _horizontalCenter;
        private Spring _south;
        private Spring _verticalCenter;
        private Spring _width;
        private Spring _x;
        private Spring _y;
        /// <summary>
        /// Records the horizontal edges set explicitly, at most two, in the order they were set.
        /// Index 0 is the first to be evicted.
        /// </summary>
        internal readonly List<Edge> HorizontalHistory = new List<Edge>(2);
        internal readonly List<Edge> VerticalHistory = new List<Edge>(2);

        /// <summary>Creates a new instance of SpringConstraints.
        /// All <see cref="Spring">springs</see> are null.
        /// </summary>
        public SpringConstraints()
        {
        }

        public Spring X
        {
            get
            {
                if (_x != null)
                {
                    return _x;
                }
                // Each branch needs both named edges explicitly set. If the pair is missing, X
                // stays null and is not cached.
                if (defined(HorizontalHistory, Edge.East, Edge.Width))
                {
                    _x = difference(_east, _width);
                }
                else if (defined(HorizontalHistory, Edge.HorizontalCenter, Edge.Width))
                {
                    // X = centre - width/2; centre 50 and width 60 give 20.
                    _x = difference(_horizontalCenter, scale(_width, 0.5f));
                }
                else if (defined(HorizontalHistory, Edge.HorizontalCenter, Edge.East))
                {
                    // X = 2*centre - east; centre 50 and east 80 give 20.
                    _x = difference(scale(_horizontalCenter, 2f), _east);
                }
                return _x;
            }
            set
            {
                _x = value;
                // Assigning X records West in the horizontal history.
                pushConstraint(Edge.West, value, true);
            }
        }

        public Spring Y
        {
            get
            {
                if (_y != null)
                {
                    return _y;
                }
                if (defined(VerticalHistory, Edge.South, Edge.Height))
                {
                    _y = difference(_south, _height);
                }
                else if (defined(VerticalHistory, Edge.VerticalCenter, Edge.Height))
                {
                    _y = difference(_verticalCenter, scale(_height, 0.5f));
                }
                else if (defined(VerticalHistory, Edge.VerticalCenter, Edge.South))
                {
                    _y = difference(scale(_verticalCenter, 2), _south);
                }
                return _y;
            }
            set
            {
                _y = value;
                pushConstraint(Edge.North, value, false);
            }
        }

        public Spring Width
        {
            get
            {
                if (_width != null)
                {
                    return _width;
                }
                // Reads X, which may itself be derived and cached. With East and HorizontalCenter
                // set, X comes from the centre pair, and Width = east - X.
                if (HorizontalHistory.Contains(Edge.East))
                {
                    _width = difference(_east, X);
                }
                else if (HorizontalHistory.Contains(Edge.HorizontalCenter))
                {
                    // Width = 2*(centre - X); centre 50 and X 20 give 60.
                    _width = scale(difference(_horizontalCenter, X), 2);
                }
                return _width;
            }
            set
            {
                _width = value;
                pushConstraint(Edge.Width, value, true);
            }
        }

        public Spring Height
        {
            get
            {
                if (_height != null)
                {
                    return _height;
                }
                if (VerticalHistory.Contains(Edge.South))
                {
                    _height = difference(_south, Y);
                }
                else if (VerticalHistory.Contains(Edge.VerticalCenter))
                {
                    _height = scale(difference(_verticalCenter, Y), 2);
                }
                return _height;
            }
            set
            {
                _height = value;
                pushConstraint(Edge.Height, value, false);
            }
        }

        public Spring East
        {
            // Derived as X + Width and cached. It stays null while either part is null.
            get { return _east ?? (_east = sum(X, Width)); }
            set
            {
                _east = value;
                pushConstraint(Edge.East, value, true);
            }
        }

        /// <summary>
        /// Private, but still reachable through SetConstraint and GetConstraint.
        /// </summary>
        private Spring South
        {
            get { return _south ?? (_south = sum(Y, Height)); }
            set
            {
                _south = value;
                pushConstraint(Edge.South, value, false);
            }
        }

        private Spring HorizontalCenter
        {
            get { return _horizontalCenter ?? (_horizontalCenter = sum(X, scale(Width, .5f))); }
            set
            {
                _horizontalCenter = value;
                pushConstraint(Edge.HorizontalCenter, value, true);
            }
        }

        private Spring VerticalCenter
        {
            get { return _verticalCenter ?? (_verticalCenter = sum(Y, scale(Height, .5f))); }
            set
            {
                _verticalCenter = value;
                pushConstraint(Edge.VerticalCenter, value, false);
            }
        }

        /// <summary>Sets a particular <see cref="Edge">edge</see> to a given
        /// <see cref="Spring">value</see>.
        /// </summary>
        public void SetConstraint(Edge edge, Spring spring)
        {
            // Each case goes through a property setter, so history is updated as well. An edge not
            // listed is ignored.
            switch (edge)
            {
                case Edge.West:
                    X = spring;
                    break;
                case Edge.North:
                    Y = spring;
                    break;
                case Edge.East:
                    East = spring;
                    break;
                case Edge.South:
                    South = spring;
                    break;
                case Edge.HorizontalCenter:
                    HorizontalCenter = spring;
                    break;
                case Edge.Width:
                    Width = spring;
                    break;
                case Edge.Height:
                    Height = spring;
                    break;
                case Edge.VerticalCenter:
                    VerticalCenter = spring;
                    break;
            }
        }

        /// <summary>
        /// Reading through the getters can derive and cache springs as a side effect.
        /// </summary>
        public Spring GetConstraint(Edge edge)
        {
            switch (edge)
            {
                case Edge.West:
                    return X;
                case Edge.North:
                    return Y;
                case Edge.Width:
                    return Width;
                case Edge.Height:
                    return Height;
                case Edge.East:
                    return East;
                case Edge.South:
                    return South;
                case Edge.HorizontalCenter:
                    return HorizontalCenter;
                case Edge.VerticalCenter:
                    return VerticalCenter;
                default:
                    return null;
            }
        }

        /// <summary>Unsets the value of every stored <see cref="Spring">spring</see>.
        /// </summary>
        public void Reset()
        {
            // Only calls SetValue(Spring.UNSET) on springs that exist; references and both
            // histories are kept.
            var springs = new[] { _x, _y, _width, _height, _east, _south, _horizontalCenter, _verticalCenter };
            foreach (Spring spring in springs)
            {
                if (spring != null)
                {
                    spring.SetValue(Spring.UNSET);
                }
            }
        }

        /// <summary>
        /// Re-setting an edge already in the history moves it to the newest position. Setting a
        /// third edge on a full history evicts the oldest. Either case clears the axis's other
        /// edges. Example: with history [West, Width], setting East evicts West. The history
        /// becomes [Width, East], and _x and _horizontalCenter are nulled, so X later derives as
        /// East - Width.
        /// </summary>
        private void pushConstraint(Edge edge, Spring value, bool horizontal)
        {
            var valid = true;
            var history = horizontal ? HorizontalHistory : VerticalHistory;
            if (history.Contains(edge))
            {
                history.Remove(edge);
                valid = false;
            }
            else if (history.Count == 2 && value != null)
            {
                history.RemoveAt(0);
                valid = false;
            }
            if (value != null)
            {
                history.Add(edge);
            }
            if (!valid)
            {
                var springs = horizontal ? ALL_HORIZONTAL : ALL_VERTICAL;
                foreach (Edge e in springs)
                {
                    if (!history.Contains(e))
                    {
                        // Clearing goes back through SetConstraint with null. The edge is not in
                        // the history, so the nested pushConstraint stays valid and only nulls the
                        // field, and the recursion stops there.
                        SetConstraint(e, null);
                    }
                }
            }
        }

        /// <summary>
        /// Each helper returns null if any input is null, so a missing edge yields null rather than
        /// a Spring built on nothing.
        /// </summary>
        private static Spring sum(Spring s1, Spring s2)
        {
            return s1 != null && s2 != null ? Spring.Sum(s1, s2) : null;
        }

        private static Spring difference(Spring s1, Spring s2)
        {
            return s1 != null && s2 != null ? Spring.Difference(s1, s2) : null;
        }

        private static Spring scale(Spring s, float factor)
        {
            return s != null ? Spring.Scale(s, factor) : null;
        }

        /// <summary>
        /// True only when both edges were set explicitly on that axis.
        /// </summary>
        private static bool defined(ICollection<Edge> history, Edge e1, Edge e2)
        {
            return history.Contains(e1) && history.Contains(e2);
        }
    }
}

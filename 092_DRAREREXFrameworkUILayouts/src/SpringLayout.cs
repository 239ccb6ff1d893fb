/*
 * Lays out a container's child controls from per-control spring constraints. Each control's
 * SpringConstraints object is created lazily with default location and size springs, and
 * SetConstraint links one control's edge to another's. LayoutContainer fixes the parent's origin
 * and client size, resets every spring, then reads X, Y, Width and Height for each child and
 * passes them to SetBounds. Minimum and preferred sizes are the largest East and South edge
 * springs over the children. Cycle checks are memoized by spring UniqueId in two dictionaries,
 * which are cleared whenever constraints change or a pass starts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.Layouts.Springs;

namespace DRAREREX.Framework.UI.Layouts
{
    public class SpringLayout : IControlLayoutManager, IDisposable
    {
        /// <summary>
        /// Memoized cycle check: the spring is entered in cyclicSprings before its own IsCyclic
        /// runs, so if that call reaches this method again for the same spring it gets true. A null
        /// spring counts as acyclic.
        /// </summary>
        internal bool IsCyclic(Spring spring)
        {
            if (spring == null)
            {
                return false;
            }

            if (cyclicSprings.ContainsKey(spring.UniqueId))
            {
                return true;
            }

            if (acyclicSprings.ContainsKey(spring.UniqueId)) 
            {
                return false;
            }

            cyclicSprings[spring.UniqueId] = spring;
            var rv = spring.IsCyclic(this);
            if (!rv)
            {
                // On a false result the spring moves to the acyclic set, so later queries skip the
                // recursive check until resetCyclicStatuses runs.
                acyclicSprings[spring.UniqueId] = spring;
                cyclicSprings.Remove(spring.UniqueId);
                return rv;
            }
            // A cyclic spring stays in cyclicSprings, so repeated queries return true at once.
            Console.WriteLine(spring + " is cyclic. ");            
            return rv;
        }

        public void LayoutContainer(ILayoutableContainer parent)
        {
            try
            {
                // Order matters: the parent's springs are fixed first, then every cached value is
                // reset, then the parent's values are set, and only after that are child springs
                // read.
                initParentConstraints(parent);

                resetSpringValues(parent);
                setParentSpringValues(parent);

                foreach (var child in parent.GetLayoutableControls())
                {
                    try
                    {
                        // A child that was never constrained gets default springs here, so it
                        // keeps its own location and size.
                        var spring = GetConstraints(child);
                        var x = spring.X.GetValue();
                        var y = spring.Y.GetValue();
                        var width = spring.Width.GetValue();
                        var height = spring.Height.GetValue();
                        child.SetBounds(x, y, width, height);
                    }
                    catch (Exception e)
                    {
                        // A failing child is logged and skipped; the remaining children are still
                        // laid out.
                        Log.Error(e, $"Can't layout control {child.Name}, type {child.GetType()}");
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, $"Can't layout control {parent.Name}, type {parent.GetType()}");
            }
        }

        public Size GetMinimumLayoutSize(ILayoutableContainer parent)
        {
            Spring width, height;
            // Runs the same preparation as LayoutContainer but sets no bounds.
            getLayoutDimensions(parent, out width, out height);
            return new Size(width.GetMinimumValue(), height.GetMinimumValue());
        }

        public Size GetPreferredLayoutSize(ILayoutableContainer parent)
        {
            Spring width, height;
            getLayoutDimensions(parent, out width, out height);
            return new Size(width.GetPreferredValue(), height.GetPreferredValue());
        }

        public void RemoveLayoutControl(ILayoutableControl control)
        {
            // Memoized cycle results may involve the removed control's springs, so both caches are
            // cleared first.
            resetCyclicStatuses();
            _controlConstraints.Remove(control);
        }

        public SpringConstraints GetConstraints(ILayoutableControl control)
        {
            SpringConstraints constraints;
            // Constraints are created lazily, and setConstraints stores them only after
            // applyDefaults has filled them in.
            if (!_controlConstraints.TryGetValue(control, out constraints))
            {
                constraints = new SpringConstraints();
                setConstraints(control, constraints);
            }
            return constraints;
        }

        public Spring GetConstraint(Edge edge, ILayoutableControl control)
        {
            // A new SpringProxy is returned on each call, tied to the edge, the control and this
            // layout.
            return new SpringProxy(edge, control, this);
        }

        public void SetConstraint(Edge e1, ILayoutableControl c1, Edge e2, ILayoutableControl c2)
        {
            SetConstraint(e1, c1, 0, e2, c2);
        }

        public void SetConstraint(Edge e1, ILayoutableControl c1, int pad, Edge e2, ILayoutableControl c2)
        {
            Guard.ArgumentNotNull(c1, nameof(c1));
            Guard.ArgumentNotNull(c2, nameof(c2));
            // The integer pad is wrapped in Spring.Constant, so a pad of 0 adds a zero-valued
            // spring.
            SetConstraint(e1, c1, Spring.Constant(pad), e2, c2);
        }

        public void SetConstraint(Edge e1, ILayoutableControl c1, Spring s, Edge e2, ILayoutableControl c2)
        {
            Guard.ArgumentNotNull(c1, nameof(c1));
            Guard.ArgumentNotNull(c2, nameof(c2));
            // Edge e1 of c1 becomes edge e2 of c2 plus s; a pad of 8 with West/East puts c1's
            // left edge 8 right of c2's right edge.
            setConstraint(e1, c1, Spring.Sum(s, GetConstraint(e2, c2)));
        }

        public void Dock(ILayoutableControl child, ILayoutableControl parent)
        {
            // All four edges of child are tied to the matching edges of parent with zero padding.
            SetConstraint(Edge.North, child, 0, Edge.North, parent);
            SetConstraint(Edge.South, child, 0, Edge.South, parent);
            SetConstraint(Edge.West, child, 0, Edge.West, parent);
            SetConstraint(Edge.East, child, 0, Edge.East, parent);
        }

        public void DiscardConstraints()
        {
            resetCyclicStatuses();
            _controlConstraints.Clear();
        }

        private void initParentConstraints(ILayoutableContainer parent)
        {
            // A new pass starts with empty cycle caches.
            resetCyclicStatuses();

            var constraints = GetConstraints(parent);
            // The parent's origin is pinned at 0,0 because children are positioned inside it.
            constraints.X = Spring.Constant(0);
            constraints.Y = Spring.Constant(0);

            var widthSpring = constraints.Width as WidthSpring;
            // Width becomes a constant only while it is still the parent's own default
            // WidthSpring, so a width spring set by the caller is kept. With a ClientSize of
            // 300x200, Width becomes Constant(300).
            if (widthSpring != null && widthSpring.Control == parent)
            {
                constraints.Width = Spring.Constant(parent.ClientSize.Width);
            }
            var heightSpring = constraints.Height as HeightSpring;
            if (heightSpring != null && heightSpring.Control == parent)
            {
                constraints.Height = Spring.Constant(parent.ClientSize.Height);
            }
        }

        private void setConstraint(Edge e, ILayoutableControl c, Spring s)
        {
            // A null spring is ignored, and the control's existing constraint stays.
            if (s != null)
            {
                GetConstraints(c).SetConstraint(e, s);
            }
        }

        private SpringConstraints applyDefaults(ILayoutableControl control, SpringConstraints constraints)
        {
            if (constraints == null)
            {
                constraints = new SpringConstraints();
            }
            // Defaults are added only when the horizontal or vertical history holds fewer than two
            // edges.
            if (constraints.HorizontalHistory.Count < 2)
            {
                applyDefaults(
                    constraints,
                    Edge.West, Spring.XLocation(control), 
                    Edge.Width, Spring.Width(control), constraints.HorizontalHistory);
            }
            if (constraints.VerticalHistory.Count < 2)
            {
                applyDefaults(constraints,
                    Edge.North, Spring.YLocation(control),
                    Edge.Height, Spring.Height(control), constraints.VerticalHistory);
            }
            return constraints;
        }

        private static void applyDefaults(SpringConstraints constraints, Edge edge1, Spring spring1, Edge edge2,
            Spring spring2, List<Edge> history)
        {
            // With an empty history, both the location default and the size default are set.
            if (history.Count == 0)
            {
                constraints.SetConstraint(edge1, spring1);
                constraints.SetConstraint(edge2, spring2);
                return;
            }
            // With one recorded edge, the size default is added if no size spring is set yet;
            // otherwise the location default is added.
            if (constraints.GetConstraint(edge2) == null)
            {
                constraints.SetConstraint(edge2, spring2);
            }
            else
            {
                constraints.SetConstraint(edge1, spring1);
            }
            history.Reverse();
        }

        private void setConstraints(ILayoutableControl control, SpringConstraints constraints)
        {
            // The stored object is the one returned by applyDefaults, which is a new one when null
            // was passed.
            _controlConstraints[control] = applyDefaults(control, constraints);
        }

        private void resetCyclicStatuses()
        {
            cyclicSprings.Clear();
            acyclicSprings.Clear();
        }

        private void resetSpringValues(ILayoutableContainer parent)
        {
            // Reset is called on the parent and every child, so values from an earlier pass are
            // not reused.
            GetConstraints(parent).Reset();
            foreach (var child in parent.GetLayoutableControls())
            {
                GetConstraints(child).Reset();
            }
        }

        private void setParentSpringValues(ILayoutableContainer parent)
        {
            var constraints = GetConstraints(parent);
            constraints.X.SetValue(0);
            constraints.Y.SetValue(0);
            // The values match the constants set in initParentConstraints when the defaults were
            // replaced.
            constraints.Width.SetValue(parent.ClientSize.Width);
            constraints.Height.SetValue(parent.ClientSize.Height);
        }

        private void getLayoutDimensions(ILayoutableContainer parent, out Spring width, out Spring height)
        {
            initParentConstraints(parent);
            resetSpringValues(parent);
            setParentSpringValues(parent);

            width = getLayoutDimension(parent, Edge.East);
            height = getLayoutDimension(parent, Edge.South);
        }

        private Spring getLayoutDimension(ILayoutableContainer parent, Edge edge)
        {
            // Starts from Constant(0), so with no children the dimension is zero.
            Spring dimension = Spring.Constant(0);
            foreach (var child in parent.GetLayoutableControls())
            {
                // Folds with Spring.Max: children whose East edges evaluate to 120 and 250 give
                // Max(Max(0,120),250).
                dimension = Spring.Max(dimension, GetConstraints(child).GetConstraint(edge));
            }
            return dimension;
        }

        /// <summary>
        /// A ConcurrentDictionary keyed by control instance; RemoveLayoutControl and
        /// DiscardConstraints drop its entries.
        /// </summary>
        private readonly IDictionary<ILayoutableControl, SpringConstraints> _controlConstraints =
            new ConcurrentDictionary<ILayoutableControl, SpringConstraints>();

        /// <summary>
        /// Both caches are keyed by Spring.UniqueId and are emptied by resetCyclicStatuses.
        /// </summary>
        private readonly IDictionary<long, Spring> acyclicSprings = new Dictionary<long, Spring>();
        private readonly IDictionary<long, Spring> cyclicSprings = new Dictionary<long, Spring>();

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<SpringLayout>();
        public void Dispose()
        {
            // Disposing drops all constraints and cycle caches.
            DiscardConstraints();
        }
    }
}

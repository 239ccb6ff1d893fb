/*
 * Keeps a widget's children in an ordered list. BringToFront moves a child to the end and
 * SendToBack moves it to index 0. Adding and removing go through addNewControl and removeControl,
 * which keep each child's Parent in step with membership, move a child out of any previous parent
 * and raise ControlAdded or ControlRemoved. The collection also listens to the owner's visibility
 * and enabled events and forwards them to its GraphicControl children. checkForUIThread guards
 * adding, removing, SendToBack and Dispose.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.Widget
{
    internal sealed class GraphicControlCollection : IGraphicControlCollection
    {
        private readonly IWidget _owner;
        private readonly List<IGraphicControl> _innerList;

        public GraphicControlCollection(IWidget owner)
        {
            _owner = owner.ArgumentNotNull("owner");
            // Dispose removes these subscriptions. Until then, the owner's events keep this
            // collection reachable.
            _owner.VisibleChanged += owner_VisibleChanged;
            _owner.EnabledChanged += owner_EnabledChanged;

            _innerList = new List<IGraphicControl>();
        }

        private void owner_EnabledChanged(object sender, global::System.EventArgs e)
        {
            applyActionForChildren(_owner, c => c.OnParentEnabledChanged());
        }

        private void owner_VisibleChanged(object sender, global::System.EventArgs e)
        {
            // Each child records the owner's current visibility, not a toggle.
            applyActionForChildren(_owner, c => c.IsParentVisible = _owner.IsVisible);
        }

        private void applyActionForChildren(IWidget owner, Action<GraphicControl> action)
        {
            // This iterates over a snapshot, so a handler that adds or removes children does not
            // break the loop. Only GraphicControl children whose Parent is still the owner are
            // touched.
            _innerList.ToList().ForEach(item =>
                {
                    var controll = item as GraphicControl;
                    if (controll != null && controll.Parent == owner)
                    {
                        action(controll);
                    }
                });
        }
        #region ================================ Events ===================================
        public event EventHandler<ControlEventArgs> ControlAdded;
        public event EventHandler<ControlEventArgs> ControlRemoved;
        #endregion

        public IGraphicControl this[int index]
        {
            get { return _innerList[index]; }
        }
        
        public IEnumerable<ILayoutableControl> GetLayoutableControls()
        {
            // Returns the inner list itself, not a copy, so callers see later changes.
            return _innerList;
        }

        public IGraphicControl GetLastControl()
        {
            return _innerList.Count == 0 ? null : _innerList[_innerList.Count - 1];
        }

        public IGraphicControl GetFirstControl()
        {
            return _innerList.Count == 0 ? null : _innerList[0];
        }

        public int IndexOf(IGraphicControl item)
        {
            return _innerList.IndexOf(item);
        }

        public void RemoveAt(int index)
        {
            // Goes through Remove so the child gets the same focus handling, unparenting and
            // event. An index out of range throws from the indexer.
            Remove(this[index]);
        }

        /// <summary>
        /// Insert control in this place, move other controls
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void InsertAt(int index, IGraphicControl item)
        {
            addNewControl(index, item);
        }
        
        public void BringToFront(IGraphicControl control)
        {
            // Only a contained control that is not already last is moved. It is taken out and
            // appended.
            if (Contains(control) && IndexOf(control) < Count - 1)
            {
                _innerList.Remove(control);
                _innerList.Add(control);
            }
        }

        public void SendToBack(IGraphicControl control)
        {
            checkForUIThread();

            if (Contains(control) && IndexOf(control) > 0)
            {
                _innerList.Remove(control);
                _innerList.Insert(0, control);
            }
        }

        public IGraphicControl FindControl(Predicate<IGraphicControl> match)
        {
            return _innerList.Find(match);
        }

        public List<IGraphicControl> GetRange(int index, int count)
        {
            return _innerList.GetRange(index, count);
        }

        public void Add(IGraphicControl item)
        {
            addNewControl(item);
        }

        public void Clear()
        {
            // Removes from the end one at a time, so each child is unparented and raises
            // ControlRemoved.
            while (Count != 0)
            {
                RemoveAt(Count - 1);
            }
        }

        public bool Contains(IGraphicControl item)
        {
            // Membership needs both a list entry and a Parent equal to the owner. A control whose
            // Parent was changed elsewhere counts as absent.
            return item != null && item.Parent == _owner && _innerList.Contains(item);
        }

        public void CopyTo(IGraphicControl[] array, int arrayIndex)
        {
            _innerList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(IGraphicControl item)
        {
            bool success = false;

            if (item != null)
            {
                success = removeControl(item);
            }

            return success;
        }

        public IEnumerator<IGraphicControl> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        private bool removeControl(IGraphicControl control)
        {
            checkForUIThread();

            // Nothing else happens for a control that is not in the list, and false is returned.
            bool success = _innerList.Remove(control);
            if (success)
            {
                // A removed child that holds focus gives it back to the owner, so focus does not
                // stay on a detached control.
                if (control.ContainsFocus)
                {
                    control.ReleaseFocus();
                    _owner.RequestFocus();
                }

                var controlImpl = control as GraphicControl;
                // Only GraphicControl instances are unparented here.
                if(controlImpl != null)
                    controlImpl.AssignParent(null);

                onControlRemoved(control);
            }

            return success;
        }

        private void addNewControl(IGraphicControl item)
        {
            addNewControl(_innerList.Count, item);
        }

        private void addNewControl(int position, IGraphicControl item)
        {
            checkForUIThread();

            // Null items and items already in the collection are ignored, so adding twice does not
            // duplicate an entry.
            if (item == null || Contains(item))
            {
                return;
            }

            if (item.Parent != null)
            {
                // A control that still has a parent is first detached from that parent's
                // collection.
                item.Parent.Controls.Remove(item);
            }

            // Positions past the end are clamped. Inserting at 10 into 3 items appends at index 3.
            // Negative positions are not clamped, and List.Insert throws for them.
            if (position > _innerList.Count )
            {
                position = _innerList.Count;
            }

            _innerList.Insert(position, item);

            var controlImpl = item as GraphicControl;
            if (controlImpl != null)
                controlImpl.AssignParent(_owner);

            // The event reports the final position after clamping.
            if (ControlAdded != null)
                ControlAdded(this, new ControlEventArgs(item, position));
        }

        public void Dispose()
        {
            checkForUIThread();

            _owner.VisibleChanged -= owner_VisibleChanged;
            _owner.EnabledChanged -= owner_EnabledChanged;

            // The list is emptied without unparenting the children or raising ControlRemoved.
            _innerList.Clear();
        }

        private static void checkForUIThread()
        {
            // CallHelper.InvokeRequired is treated as the sign of a non-UI thread.
            if (CallHelper.InvokeRequired)
            {
                throw new InvalidOperationException("Accessing control collection from non-UI thread!");
            }
        }
        
        private void onControlRemoved(IGraphicControl control)
        {
            // -1 is passed because no position is reported for a removal.
            CallHelper.Call(ControlRemoved, this, new ControlEventArgs(control, -1));
        }
    }
}

/*
 * Ordered collection of graphic controls. It supports index access, insertion and removal by
 * index, search by predicate, range copies and z-order moves. It raises events on add and remove
 * and is disposable.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Widget
{
    public interface IGraphicControlCollection : ICollection<IGraphicControl>, IDisposable
    {
        event EventHandler<ControlEventArgs> ControlAdded;
        event EventHandler<ControlEventArgs> ControlRemoved;

        IGraphicControl this[int index] { get; }

        IEnumerable<ILayoutableControl> GetLayoutableControls();
        IGraphicControl GetLastControl();

        IGraphicControl GetFirstControl();

        int IndexOf(IGraphicControl item);

        void RemoveAt(int index);

        void InsertAt(int index, IGraphicControl item);

        IGraphicControl FindControl(Predicate<IGraphicControl> match);

        /// <summary>
        /// Returns a concrete List of count controls, starting at index.
        /// </summary>
        List<IGraphicControl> GetRange(int index, int count);

        /// <summary>
        /// BringToFront and SendToBack take the control itself, not an index.
        /// </summary>
        void BringToFront(IGraphicControl control);
        void SendToBack(IGraphicControl control);
    }
}

/*
 * A save command for layouts. It has a Guid id and a LayoutUpdateRequest, and it gathers changed
 * layouts, or new layouts with their order and slideshow.
 */
using Norvivio.Bl.Layout;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Save
{
    public interface ISaveLayoutCommand : ISaveCommand
    {
        Guid CommandId { get; }
        UpdateRequest LayoutUpdateRequest { get; }
        void UpdateLayout(ILayout layout);
        void AddNewLayout(ILayout layout, IList<Guid> layoutOrder, Slideshow slideshow);
    }
}

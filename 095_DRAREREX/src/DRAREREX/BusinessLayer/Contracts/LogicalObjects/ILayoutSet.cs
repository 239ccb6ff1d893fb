/*
 * A list of layouts with a revision number and an owner Guid.
 */
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    public interface ILayoutSet
    {
        int Revision { get; set; }
        IList<ILayout> Layouts { get; }
        System.Guid Owner { set; get; }
    }
}

/*
 * Guid-identified filter with a name and description, exposed as an IPosFuncFilter.
 */
using System;
namespace DRAREREX.Intellect.Pos.Contracts
{
    public class PosFuncFilter:IPosFuncFilter
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}

/*
 * Event status definition with an enabled flag, name and description, and back and text colours
 * stored as ints.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public class PosEventStatus:IPosEventStatus
    {
        public Guid StatusID { get; set; }
        public bool IsEnabled { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int BackColor { get; set; }
        public int TextColor { get; set; }
    }
}

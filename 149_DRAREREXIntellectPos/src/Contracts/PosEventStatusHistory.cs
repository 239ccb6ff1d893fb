/*
 * One status change of an event: the status set, the operator who set it, when it was set, and a
 * comment.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public class PosEventStatusHistory
    {
        public Guid EventId { get; set; }
        public Guid StatusId { get; set; }
        public string OperatorName { get; set; }
        public DateTime ChangeDateTime { get; set; }
        public string Comment { get; set; }
    }
}

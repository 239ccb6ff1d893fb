/*
 * A plain settable record of one event row tied to an operator. It holds the event fields that
 * ObjectEvents also has, plus person, card, operator, computer, key and sender fields, and it has
 * no behaviour of its own.
 */
using System;

namespace DRAREREX.Intellect.CommonPluginDataSource.Common
{
    public class EventsByOperator
    {
        public string objtype { get; set; }

        public string objid { get; set; }

        public string objtypename { get; set; }

        public string action { get; set; }

        public string description { get; set; }

        public DateTime gdate { get; set; }

        public int count { get; set; }

        public string Fio { get; set; }

        public string CardNumber { get; set; }

        public string OperatorId { get; set; }

        public string Computer { get; set; }

        /// <summary>
        /// Guid is a value type, so an unset pk reads as Guid.Empty, not null.
        /// </summary>
        public Guid pk { get; set; }

        public string param3 { get; set; }

        public string Sender { get; set; }
    }
}

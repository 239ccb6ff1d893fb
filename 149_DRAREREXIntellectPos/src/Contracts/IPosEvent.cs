/*
 * Read-only shape of one point-of-sale event, giving store, register, cashier, check, item,
 * payment and status values through getters only. Every value-type member is nullable, so an event
 * may leave any of them unset.
 */
using System;

namespace DRAREREX.Intellect.Pos.Contracts
{
    public interface IPosEvent
    {
        string event_type { get; }

        string StoreName { get; }

        string PosName { get; }

        DateTime? TimeStamp { get; }

        string CashierNumber { get; }

        string CashierName { get; }

        Guid? _id { get; }

        int? check_id { get; }

        string check_number { get; }

        string item_code { get; }

        string item_name { get; }

        double? item_price { get; }

        double? item_count { get; }

        double? item_total { get; }

        double? total { get; }

        double? agree { get; }

        double? surrender { get; }

        string card_number { get; }

        Guid? StatusIDOld { get; }

        Guid? StatusID { get; }

        string PosOperatorName { get; }

        DateTime? ChangeDateTime { get; }

        double? ElapsedSeconds { get; }
    }
}

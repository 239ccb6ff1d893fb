using System;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams
{
    /// <summary>
    /// Kind of board placed in a layout cell.
    /// </summary>
    [Serializable]
    public enum BoardType
    {
        /// <summary>
        /// Display information about alarm.
        /// </summary>
        AlarmBoard,
        /// <summary>
        /// Display information about event.
        /// </summary>
        EventBoard,
        /// <summary>
        /// Display information about system status.
        /// </summary>
        StatusBoard,
        /// <summary>
        /// Display information about a message.
        /// </summary>
        MessageBoard,
        /// <summary>
        /// Calculate given events value in given period of time.
        /// </summary>
        CounterBoard,
        /// <summary>
        /// Represents web page in a cell
        /// </summary>
        WebBoard,
        /// <summary>
        /// Displays information about the equipment
        /// </summary>
        EquipmentBoard,
        /// <summary>
        /// Placeholder board that shows no content.
        /// </summary>
        Stub,
        SMT,
        // Shorter names other callers use for the same boards.
        Alarms = AlarmBoard,
        Events = EventBoard,
        Event = EventBoard,
        Status = StatusBoard,
        Messages = MessageBoard,
        Message = MessageBoard,
        Counter = CounterBoard,
        Web = WebBoard,
        Equipment = EquipmentBoard,
        // older contract's names, for their callers (133 PanelThumbnailFactory)
        MqAlarmBoard = AlarmBoard,
        MqEventBoard = EventBoard,
        MqStatusBoard = StatusBoard,
        MqMessageBoard = MessageBoard,
        MqCounterBoard = CounterBoard,
        MqWebBoard = WebBoard,
        MqEquipmentBoard = EquipmentBoard
    }
}

/*
 * Three client switch commands, each with a Description attribute giving its display text.
 */
using System.ComponentModel;
using Ch.Elca.Iiop.Idl;


namespace CommonNotification
{
    public enum StateControlClientSwitch
    {
        [Description("Включить")]
        On,
        [Description("Выключить")]
        Off,
        [Description("Выключить и включить")]
        Neutral
    }
}

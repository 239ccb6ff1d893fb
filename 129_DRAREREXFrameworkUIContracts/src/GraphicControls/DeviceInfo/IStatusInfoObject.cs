using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    /// <summary>
    /// Status levels ordered from Unknown and Disabled up through Green, Yellow and Red.
    /// </summary>
    public enum StatusSeverity
    {
        Unknown,
        Disabled,
        Green,
        Yellow,
        Red,
        // Other names callers use: the status views draw Ok and Normal green, Warning yellow,
        // Error and Alert red; None is no status.
        None = Unknown,
        Ok = Green,
        Normal = Green,
        Warning = Yellow,
        Error = Red,
        Alert = Red,
        // The status board's names: an absent host is off (disabled), one whose status has not come
        // yet has none.
        Off = Disabled,
        Loading = Unknown,
        // The big host status button's names (133 BigHostStatusButton): critical red, notable yellow.
        Critical = Red,
        Notable = Yellow
    }
    public interface IStatusInfoObject
    {
        string DisplayName { get; }
        /// <summary>
        /// Tooltip lines as caption and value pairs; ToolTipInfo holds the single text form.
        /// </summary>
        List<KeyValuePair<string, string>> ToolTipInfos { get; }
        string ToolTipInfo { get; }
        IEnumerable<object> FullTextViewInfo { get; }
        IEnumerable<string> Title { get; }
        bool IsAlive { get; }
        bool IsLoading { get; }
        bool Disabled { get; }
        StatusSeverity CommonStateSeverity { get; }
    }
}

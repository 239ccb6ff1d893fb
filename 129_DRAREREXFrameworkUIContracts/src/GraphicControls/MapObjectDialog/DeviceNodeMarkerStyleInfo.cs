namespace DRAREREX.Framework.UI.Contracts.GraphicControls.MapObjectDialog
{
    /// <summary>
    /// Look chosen for a device node marker on the map: its icon set, its line set, and whether it
    /// opens by itself.
    /// </summary>
    public class DeviceNodeMarkerStyleInfo
    {
        public DeviceNodeMarkerStyleInfo(string iconKey, string lineKey, bool isOpen)
        {
            IconKey = iconKey;
            LineKey = lineKey;
            IsOpen = isOpen;
        }

        public string IconKey { get; private set; }

        public string LineKey { get; private set; }

        public bool IsOpen { get; private set; }
    }
}

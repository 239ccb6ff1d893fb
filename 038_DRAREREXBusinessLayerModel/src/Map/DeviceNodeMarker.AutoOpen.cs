namespace DRAREREX.BusinessLayer.Model.Map
{
    public partial class DeviceNodeMarker
    {
        /// <summary>
        /// The model keeps no drawing mode (the storage message's ALWAYS_OPEN is not read), so the marker never stands
        /// open by itself.
        /// </summary>
        public bool AutoOpen => false;
    }
}

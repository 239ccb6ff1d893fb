namespace Norvivio.Bl.Config
{
    public sealed partial class ChangeConfigRequest
    {
        /// <summary>
        /// True when the request changes nothing: no unit added, changed, removed or reset.
        /// </summary>
        public bool IsEmpty => Added.Count == 0 && Changed.Count == 0 && Removed.Count == 0 && ResetUnits.Count == 0;
    }
}

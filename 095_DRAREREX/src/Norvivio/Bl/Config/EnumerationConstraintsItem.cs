namespace Norvivio.Bl.Config
{
    public sealed partial class EnumerationConstraintsItem
    {
        /// <summary>
        /// The item's value, whichever alternative holds it (a boxed int for ValueInt32, ...; null when none), as
        /// PropertyDescriptor.Value reads a property's.
        /// </summary>
        public object Value => value_;
    }
}

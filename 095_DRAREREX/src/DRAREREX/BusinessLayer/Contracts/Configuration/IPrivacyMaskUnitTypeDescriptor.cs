namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    using Norvivio.Bl.Primitive;
    using static Norvivio.Bl.Primitive.PrivacyMask.Types;

    /// <summary>
    /// Define privacy mask descriptor.
    /// </summary>
    public interface IPrivacyMaskUnitTypeDescriptor : IUnitTypeDescriptor
    {
        /// <summary>
        /// Gets or sets privacy mask vertices coordinates.
        /// </summary>
        SimplePolygon Points { get; set; }

        /// <summary>
        /// Gets or sets privacy mask type.
        /// </summary>
        MaskType MaskType { get; set; }
    }
}

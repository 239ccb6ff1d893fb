/*
 * Describes the link between a camera and a text source, and restricts the loaded properties to
 * four names.
 */
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

public sealed class CameraToTextSourceLinkUnitTypeDescriptor : UnitTypeDescriptor, ICameraToTextSourceLinkUnitTypeDescriptor
{
    #region Ctor

    public CameraToTextSourceLinkUnitTypeDescriptor(IConfigUnit configUnit, string domain, Norvivio.Bl.Config.EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        : base(configUnit, domain, displayMode, parent)
    {
    }

    #endregion

    #region Overrides of UnitTypeDescriptor

    /// <summary>
    /// A new array is built on each read, so a caller that changes the returned array does not
    /// affect later reads.
    /// </summary>
    protected override string[] LoadPropertyNames => new string[]
    {
        PropertyName.CameraRef,
        PropertyName.Position,
        PropertyName.Opacity,
        PropertyName.KeyWords,
    };

    #endregion
}

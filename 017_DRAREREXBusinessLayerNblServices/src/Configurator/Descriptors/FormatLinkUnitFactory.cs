/*
 * Builds a format link unit by writing the camera reference, opacity, position, font and keywords
 * into the factory's property values and then creating the unit from them.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration.Protocols;
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;

using Norvivio.Bl.Config;
using Norvivio.Bl.Primitive;
using static Norvivio.Bl.Primitive.KeyWords.Types;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

public class FormatLinkUnitFactory : BaseUnitFactory, IFormatLinkUnitFactory
{
    public FormatLinkUnitFactory(IConfigUnit configUnit)
        : base(configUnit)
    { }

    public Unit Create(string cameraRef, double opacity, Rectangle position, Font font, KeyWord[] keyWords)
    {
        SetPropertyValue(PropertyName.CameraRef, cameraRef);
        SetPropertyValue(PropertyName.Opacity, opacity);
        SetPropertyValue(PropertyName.Position, position);
        SetPropertyValue(PropertyName.Font, font);
        // The keyword array is wrapped in a KeyWords message, and the collection initializer adds
        // each element to KeyWords_, so an empty array yields an empty list.
        SetPropertyValue(PropertyName.KeyWords, new KeyWords { KeyWords_ = { keyWords } });

        return CreateUnitWithProperties();
    }
}

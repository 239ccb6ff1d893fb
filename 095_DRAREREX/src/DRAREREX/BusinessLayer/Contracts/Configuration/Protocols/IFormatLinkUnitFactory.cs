/*
 * Creates a format link unit for a camera from an opacity, a position rectangle, a font and an
 * array of key words.
 */
using Norvivio.Bl.Config;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Configuration.Protocols
{
    public interface IFormatLinkUnitFactory : IUnitFactory, INotifyPropertyChanged
    {
        Unit Create(string cameraRef, double opacity, Norvivio.Bl.Primitive.Rectangle position, Norvivio.Bl.Primitive.Font font, Norvivio.Bl.Primitive.KeyWords.Types.KeyWord[] keyWords);
    }
}

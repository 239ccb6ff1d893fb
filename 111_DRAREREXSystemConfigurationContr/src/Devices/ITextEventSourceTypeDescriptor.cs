using global::System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using KeyWord = Norvivio.Bl.Primitive.KeyWords.Types.KeyWord;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
    /// <summary>
    /// A text event source in the devices tree (TextEventSourceTypeDescriptor): the text source unit of an IP device
    /// together with its link to the camera its text is shown on.
    /// </summary>
    public interface ITextEventSourceTypeDescriptor : DRAREREX.BusinessLayer.Contracts.LogicalObjects.IGroupMemberUnitTypeDescriptor
    {
        string BoundCamera { get; set; }

        KeyWord[] KeyWords { get; set; }

        double Opacity { get; set; }

        Norvivio.Bl.Primitive.Rectangle Area { get; set; }

        Task SaveAsync();
    }
}

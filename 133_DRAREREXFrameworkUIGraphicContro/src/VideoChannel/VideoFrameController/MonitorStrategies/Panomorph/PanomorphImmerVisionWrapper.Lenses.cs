using DRAREREX.BusinessLayer.Contracts.Configuration.Panomorph;
using MelteTro;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.Panomorph
{
    public partial class PanomorphImmerVisionWrapper
    {
        /// <summary>
        /// The lenses the dewarping engine knows (its lens table), each by its RPL name (111's lens pickers).
        /// </summary>
        public static unsafe PanomorphLensDescription[] GetAvailablePanomorphLensArray()
        {
            using (var sdk = new Camera3DAPIInterface())
            {
                var table = (IMV_LensDescription*)sdk.StaticGetLensDescription();
                var lenses = new PanomorphLensDescription[table == null ? 0 : sdk.StaticGetLensDescriptionCount()];
                for (int i = 0; i < lenses.Length; i++)
                {
                    lenses[i].RPLName = new string(table[i].RPL);
                }
                return lenses;
            }
        }
    }
}

/*
 * Configuration node for an external realtime number-plate recognizer unit. It adds nothing to the
 * base node beyond fixing its displayable type to RealtimeRecognizerExternal.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using JetBrains.Annotations;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Configuration.Contracts.Devices;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
    /// <summary>
    ///     Наблюдаемое значение объекта внешнего модуля распознавания номерных знаков.
    /// </summary>
    public class RealtimeRecognizerExternalConfigurableObject : BaseUnitConfigurableObject<IUnitTypeDescriptor>
    {
        /// <summary>
        /// The unit is passed straight to the base class, which handles all display and editing.
        /// </summary>
        public RealtimeRecognizerExternalConfigurableObject([NotNull] IUnitTypeDescriptor unit)
            : base(unit, DisplayableObjectType.RealtimeRecognizerExternal)
        {
            
        }
    }
}

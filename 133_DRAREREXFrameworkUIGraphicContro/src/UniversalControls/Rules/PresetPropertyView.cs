using DRAREREX.Framework.BaseUtils.Extensions;
using System.Linq;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    /// <summary>
    /// Selector for a PTZ preset. Each value is "accessPoint:position".
    /// </summary>
    public class PresetPropertyView : ComponentPropertyView
    {
        internal const string EMPTY_PRESET = "";
        private const string SEPARATOR = ":";

        public PresetPropertyView()
        {
            Caption = StringResources.AutomaticRule_GoToPreset_PresetNumberFieldName;
        }

        // метод обратный GetPresetPosition()
        // построение значения для выпадающего списка PTZ-пресетов 
        public static string GetPresetValue(string telemetryAccessPoint, int position)
        {
            // For example, access point "cam1" and position 5 give "cam1:5".
            return string.Format("{0}{1}{2}", telemetryAccessPoint, SEPARATOR, position);
        }

        // метод обратный GetPresetValue()
        // получение порядкового номера PTZ-пресета из значения, выбранного в выпадающем списке
        public int GetPresetPosition()
        {
            // A missing or empty value gives position 0.
            if (string.IsNullOrEmpty(Value) || Value == EMPTY_PRESET)
                return 0;

            // Takes the text after the last separator, so "cam1:5" gives 5. A part that is not a
            // number throws a FormatException.
            return int.Parse(Value.SplitBySeparator(SEPARATOR).Last());
        }
    }
}

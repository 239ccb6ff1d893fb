/*
 * Wraps a CalendarType so that list controls can show it by localized name: ToString, which
 * DisplayName returns, maps Gregorian and Persian to their resource strings and every other value
 * to the generic unknown text.
 */
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public sealed class CalendarTypeWrapper
    {
        #region ctors

        public CalendarTypeWrapper(CalendarType calendarType)
        {
            CurrentType = calendarType;
        }

        #endregion

        #region properties

        /// <summary>
        /// This property is settable and the name is not cached, so each read of the name reflects
        /// the current value.
        /// </summary>
        public CalendarType CurrentType { get; set; }

        public string DisplayName
        {
            get { return ToString(); }
        }

        #endregion

        public override string ToString()
        {
            switch (CurrentType)
            {
                case (CalendarType.Gregorian):
                    return StringResources.LocalizableCalendarType_Gregorian;
                case (CalendarType.Persian):
                    return StringResources.LocalizableCalendarType_Persian;
                default:
                    return StringResources.GlobalType_Unknown;
            }
        }
    }
}

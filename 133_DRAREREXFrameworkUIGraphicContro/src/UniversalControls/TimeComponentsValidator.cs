/*
 * Date and time validator that builds one TimeValueComponent for each entry of
 * TimeValueComponent.COMPONENTS and keeps the day component's maximum matched to the selected
 * month. When the year or month changes, the day is clamped before that change is written.
 */
using System;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Содержит компоненты отображаемого значения
    /// </summary>
    public class TimeComponentsValidator : ComponentsValidator
    {
        /// <summary>
        /// Positions in Components that this class treats as year, month and day.
        /// </summary>
        private const int YEAR_INDEX = 0;
        private const int MONTH_INDEX = 1;
        private const int DAY_INDEX = 2;

        public TimeComponentsValidator()
        {
            FormatString = "dd.MM.yyyy HH:mm:ss";
            // The FormatString assignment above runs the overridden setter while Components is
            // still the empty base list, so each component receives the format here instead.
            Components = TimeValueComponent.COMPONENTS.Select(c => new TimeValueComponent(c, FormatString)).Cast<ValueComponent>().ToList();
        }

        public override string FormatString
        {
            get => base.FormatString;
            set
            {
                base.FormatString = value;
                Components.Cast<TimeValueComponent>().ForEach( c => c.SetFormatString( FormatString ) );
            }
        }

        public override void Update( object value )
        {
            var date = ( DateTime )value;
            updateDays( date.Year, date.Month );
        }

        private void updateDays( int year, int month )
        {
            // For example, February of a leap year gives 29.
            Components[DAY_INDEX].Max = DateTime.DaysInMonth( year, month );
        }

        public override void SetValue( int component, ref object value, double newComponentValue )
        {
            checkDays( component, ref value, ( Components[ component ] as TimeValueComponent ).ToValue( newComponentValue ) );
            base.SetValue( component, ref value, newComponentValue );
        }

        /// <summary>
        /// The day is re-set to its own current value through SetValue(double), which in
        /// BaseIntComponent clamps it via ToValue to the new maximum: day 31 becomes 30 when the
        /// month changes to 4.
        /// </summary>
        private void checkDays( int component, ref object value, int newSubValue )
        {
            // если меняется год или месяц
            if ( component == YEAR_INDEX || component == MONTH_INDEX )
            {
                var date = ( DateTime )value;
                updateDays( component == YEAR_INDEX ? newSubValue : date.Year,
                            component == YEAR_INDEX ? date.Month : newSubValue );

                // если итое число превышает максимум тогда выставляем его в максимальное значение
                Components[DAY_INDEX].SetValue( ref value, Components[DAY_INDEX].ValueToDouble( value ) );
            }
        }

        public override void SetValue( int component, ref object value, string newValue )
        {
            var comp = Components[component] as TimeValueComponent;
            // Text that fails to parse leaves the value unchanged; parsed text is clamped to the
            // component's range before checkDays sees it.
            if (comp.TryGetValue(Components[component].Substring(newValue), out int newSubValue))
            {
                checkDays(component, ref value, newSubValue);
                Components[component].SetValue(ref value, Components[component].Substring(newValue));
            }
        }
    }
}

/*
 * Integer component that reads and writes a run of decimal digits inside a boxed int, so one
 * number can be edited a few digits at a time. Digits holds the lowest and highest digit
 * positions, counted from zero at the units digit.
 */
using System;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class IntValueComponent : BaseIntComponent
    {
        public NumberRange Digits = new NumberRange(0, 1);
        public string Format = "00";

        public IntValueComponent()
        {
            Min = 0;
            Max = 99;
        }

        private int getDigitValue( int digit )
        {
            return MathHelper.Round( Math.Pow( 10, digit ) );
        }

        private int firstDigitValue => getDigitValue( Digits.Begin );

        /// <summary>
        /// lowerPart keeps only the digits below the given position; higherPart keeps only the
        /// digits above Digits.End.
        /// </summary>
        private int lowerPart( int value, int digit ) => value % getDigitValue( digit );
        private int lowerPart( int value ) => lowerPart( value, Digits.Begin );
        private int higherPart( int value ) => value - lowerPart( value, Digits.End + 1 );

        /// <summary>
        /// Получить целое значение компонента, из значения, представленного компонентом
        /// </summary>
        /// <param name="value">Значение, представленное компонентом</param>
        protected override int GetSubValue( object value )
        {
            int result = ( int ) value;
            // With Digits (2,3) and 123456: 123456 % 10000 = 3456, and dividing by 100 and
            // truncating gives 34.
            return ( int )( lowerPart( result, Digits.End + 1 ) / ( double )firstDigitValue );
        }

        /// <summary>
        /// Выставить целое значение компонента в отображаемое объект значение
        /// </summary>
        /// <param name="value">Значение параметра объекта</param>
        /// <param name="subValue">Новое значение</param>
        protected override void SetSubValue( ref object value, int subValue )
        {
            int oldValue = ( int )value;
            int newSubValue = subValue * firstDigitValue;
            // Digits outside the run are kept and the run is replaced, while subtracting
            // higherPart(newSubValue) drops digits that overflow the run. With Digits (2,3), old
            // value 123456 and 78: 120000 + 7800 - 0 + 56 = 127856.
            oldValue = higherPart( oldValue ) + newSubValue - higherPart( newSubValue ) + lowerPart( oldValue );
            value = oldValue;
        }

        /// <inheritdoc />
        public override string ValueToString( object value )
        {
            return GetSubValue( value ).ToString( Format );
        }
    }
}

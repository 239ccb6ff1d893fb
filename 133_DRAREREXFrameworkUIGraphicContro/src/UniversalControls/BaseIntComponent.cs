using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Компонент значения, содержит целое значение
    /// </summary>
    public abstract class BaseIntComponent : ValueComponent
    {
        /// <summary>
        /// Получить целое значение компонента, из значения, представленного компонентом
        /// </summary>
        /// <param name="value">значение, представленное компонентом</param>
        protected abstract int GetSubValue( object value );

        /// <summary>
        /// Выставить целое значение компонента в отображаемое объект значение
        /// </summary>
        /// <param name="value">основное значение компонента</param>
        /// <param name="subValue">целое значение компонента</param>
        protected abstract void SetSubValue( ref object value, int subValue );

        /// <inheritdoc />
        public override double ValueToDouble( object value )
        {
            return GetSubValue( value );
        }

        /// <inheritdoc />
        public override void SetValue( ref object value, double newComponentValue )
        {
            SetSubValue( ref value, ToValue( newComponentValue ) );
        }

        /// <inheritdoc />
        public override void SetValue( ref object value, string newComponentValue )
        {
            // Text that does not parse leaves the value unchanged.
            if ( TryGetValue( newComponentValue, out var newValue ) )
                SetSubValue( ref value, newValue );
        }

        /// <inheritdoc />
        public override bool IsValid( string newComponentValue )
        {
            return TryGetValue( newComponentValue, out _ );
        }

        /// <summary>
        /// Получить целое значение компонента из строки, ограниченное Min и Max
        /// </summary>
        /// <param name="newComponentValue">строковое значение компонента</param>
        /// <param name="result">полученное значение</param>
        public bool TryGetValue( string newComponentValue, out int result )
        {
            // Blank or whitespace-only text counts as 0 and is then clamped, so with Min 1 it
            // becomes 1. Out-of-range numbers are clamped, not rejected: with Max 59, "75" gives
            // 59 and returns true. Only non-integer text fails.
            newComponentValue = newComponentValue.Trim();
            if ( string.IsNullOrEmpty( newComponentValue ) )
                result = 0;
            else if ( !int.TryParse( newComponentValue, out result ) )
                return false;

            result = MathHelper.FitToInterval( result, MathHelper.Round( Min ), MathHelper.Round( Max ) );
            return true;
        }

        /// <summary>
        /// Округлить значение, таким образом, чтобы оно удовлетворяло параметрам данного SpinComponent
        /// </summary>
        /// <param name="value">Округляемое значение</param>
        public int ToValue( double value )
        {
            // Rounds, then clamps to the rounded limits. Example: with Min 0 and Max 23, 23.6
            // rounds to 24 and becomes 23.
            return MathHelper.FitToInterval( MathHelper.Round( value ), MathHelper.Round( Min ), MathHelper.Round( Max ) );
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility;


namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    /// <summary>
    /// Содержит компоненты отображаемого значения
    /// </summary>
    public class ComponentsValidator
    {
        /// <summary>
        /// Компоненты значения
        /// </summary>
        protected List<ValueComponent> Components = new List<ValueComponent>();

        /// <summary>
        /// Subclasses fill Components.
        /// </summary>
        protected ComponentsValidator()
        {
        }

        /// <summary>
        /// Формат строки значения
        /// </summary>
        public virtual string FormatString { get; set; }

        /// <summary>
        /// Значение данного компонента является максимально возможным?
        /// </summary>
        public virtual bool IsMaxValue( int component, object value )
        {
            return false;
        }

        /// <summary>
        /// Значение данного компонента является минимально возможным?
        /// </summary>
        public virtual bool IsMinValue( int component, object value )
        {
            return false;
        }

        /// <summary>
        /// Переводит значение в строку по FormatString
        /// </summary>
        public string ValueToString( object value )
        {
            // Each active component replaces characters Pos.Begin to Pos.End inclusive. Positions
            // are fixed offsets into FormatString, so component text must keep the length of its
            // span. Example: "05" replaces "dd" at 0..1.
            string result = FormatString;

            ActiveComponents.ForEach( c => result = TextBox.Replace( result, new NumberRange( c.Pos.Begin, c.Pos.End + 1 ), c.ValueToString( value ) ) );
            return result;
        }

        /// <summary>
        /// Переводит значение компонента в значение объекта
        /// </summary>
        /// <param name="component">компонент</param>
        /// <param name="value">значение параметра объекта</param>
        /// <param name="newComponentValue">новое значение</param>
        public virtual void SetValue( int component, ref object value, double newComponentValue )
        {
            // component indexes all Components, including those not present in the current format.
            Components[ component ].SetValue( ref value, newComponentValue );
        }

        /// <summary>
        /// Переводит значение компонента в значение объекта
        /// </summary>
        /// <param name="component">компонент</param>
        /// <param name="value">значение параметра объекта</param>
        /// <param name="newValue">новое строковое значение</param>
        public virtual void SetValue( int component, ref object value, string newValue )
        {
            Components[ component ].SetValue( ref value, Components[ component ].Substring( newValue ) );
        }

        public virtual bool IsValid( string newValue )
        {
            // Components with a negative Pos.Begin are absent from the format and are not checked.
            return ActiveComponents.All( c => c.IsValid( c.Substring( newValue ) ) );
        }

        private IEnumerable<ValueComponent> ActiveComponents => Components.Where( c => c.Pos.Begin >= 0 );

        public ValueComponent this[ int index ] => Components[ index ];

        /// <summary>
        /// A caret just after a span, at End+1, still belongs to that component, and the first
        /// match wins. Example: in "HH:mm" caret 2 selects hours. Returns -1 when the caret is in
        /// or right after no active component.
        /// </summary>
        public int GetComponentIndex( int caretPos )
        {
            for ( int i = 0; i < Components.Count; i++ )
            {
                var pos = Components[ i ].Pos;
                if ( pos.Begin >= 0 && caretPos >= pos.Begin && caretPos <= pos.End + 1 )
                    return i;
            }
            return -1;
        }

        public virtual void Update( object value )
        {
        }
    }
}

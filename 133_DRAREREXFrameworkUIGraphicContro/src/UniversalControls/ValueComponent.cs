/*
 * Base for one editable field of a value shown as text. Pos is the character range it occupies,
 * and Min and Max bound its value.
 */
using DRAREREX.Framework.Utility;
using System;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

public abstract class ValueComponent
{
    public NumberRange Pos;
    public double Min;
    public double Max;

    public abstract string ValueToString(object value);
    public abstract double ValueToDouble(object value);
    public abstract void SetValue(ref object value, double newComponentValue);
    /// <summary>
    /// Takes Pos.Length + 1 characters from Pos.Begin, cut short at the end of text so a shorter
    /// text does not overrun.
    /// </summary>
    public string Substring(string text) => text.Substring(Pos.Begin, Math.Min(Pos.Length + 1, text.Length - Pos.Begin));
    public abstract void SetValue(ref object value, string newComponentValue);
    public abstract bool IsValid(string newComponentValue);
}

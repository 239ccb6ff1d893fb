/*
 * A numeric editor in which the caret picks one validator component and typed characters overwrite
 * that component in place. Each edit is checked against the whole text, then written into
 * ValueInternal through the validator, and the spin and listeners are updated. Moving the caret
 * switches CurrentComponent.
 */
using System;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Geometry;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls;

public class ValueEdit : NumericEdit
{
    public ValueEdit(SpinControl spin, ComponentsValidator validator) : base(spin, validator) { }

    public override object Value
    {
        set {
            ValueInternal = value;
            // Reassigning CaretPos reruns its setter, so CurrentComponent follows the caret after
            // the value changes.
            CaretPos = CaretPos;
            UpdateSpin();
            OnValueChanged();
        }
    }

    /// <summary>
    /// Only the caret position is replaced, so typing overwrites instead of inserting.
    /// </summary>
    protected override NumberRange ReplacementRange => new NumberRange(CaretPos);

    protected override NumberRange Selection
    {
        get {
            var comp = Validator[CurrentComponent];
            // Covers the current component's characters, end exclusive, and never goes past the
            // text's end.
            return new NumberRange(comp.Pos.Begin, Math.Min(comp.Pos.End + 1, Text.Length));
        }
    }

    protected override bool Insert(NumberRange range, string text)
    {
        if (text.Length == 1)
        {
            // Вставка в существующий диапазон
            if (range.End <= Validator[CurrentComponent].Pos.End)
            {
                // Overwrites the single character at the caret.
                insertAt(new NumberRange(range.Begin, range.Begin + 1), text);
            }
            // Вставка в конце существующих диапазонов
            else if (range.End + 1 > CorrectCharPos(range.End + 1) && text.Length == 1)
            {
                // The whole component is replaced by the typed digit padded with zeros: "7" in a
                // two-character field gives "70".
                insertAt(Selection, text + new string('0', Selection.Length - 1));
                CaretPos++;
            }
            else
            {
                // Scans forward while CorrectCharPos keeps the position, and writes the character
                // at the start of the first component found.
                for (var b = range.End + 1; b == CorrectCharPos(b); b++)
                {
                    var indexOfComp = Validator.GetComponentIndex(b);

                    if (indexOfComp != -1)
                    {
                        var begin = Validator[indexOfComp].Pos.Begin;
                        insertAt(new NumberRange(begin, begin + 1), text);
                        return true;
                    }
                }
            }
        }
        else if (text.Length == 0 && Validator.GetComponentIndex(range.Begin) == Validator.GetComponentIndex(range.End))
        {
            // A deletion within one component writes "0" over the range.
            insertAt(range, "0");
        }

        return true;

        void insertAt(NumberRange range, string text)
        {
            var currComponentIndex = Validator.GetComponentIndex(range.Begin);
            var newText = TextBox.Replace(Text, range, text);

            // Text that fails validation is dropped silently, yet Insert still returns true.
            if (Validator.IsValid(newText))
            {
                Validator.SetValue(currComponentIndex, ref ValueInternal, newText);
                UpdateSpin(range.Begin < CaretPos ? range.Begin : range.End);
                OnValueChanged();
            }
        }
    }

    public override int CaretPos
    {
        get => base.CaretPos;
        set {
            base.CaretPos = value;

            var index = Validator.GetComponentIndex(CaretPos);

            // The spin moves only when the caret enters another component, and it points at that
            // component's first character.
            if (index != CurrentComponent)
            {
                CurrentComponent = index;
                UpdateSpin(Validator[CurrentComponent].Pos.Begin);
            }
        }
    }

    protected override void OnGotFocus() => GetFocus();

    protected override void OnLostFocus() => LostFocus();
}

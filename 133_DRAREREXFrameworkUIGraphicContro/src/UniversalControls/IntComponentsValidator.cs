/*
 * Validator for whole numbers, held as a single component.
 */
namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    internal class IntComponentsValidator : ComponentsValidator
    {
        #region Constructors

        /// <summary>
        /// One IntValueComponent covers the whole eight-character format string, positions and
        /// digits 0 to 8, with a default range of 0 to 100.
        /// </summary>
        public IntComponentsValidator()
        {
            FormatString = "00000000";
            Components.Add(
                    new IntValueComponent
                    {
                        Pos = new Framework.Utility.NumberRange(0, FormatString.Length),
                        Digits = new Framework.Utility.NumberRange(0, FormatString.Length),
                        Min = 0,
                        Max = 100,
                        Format = string.Empty,
                    });
        }

        #endregion Constructors
    }
}

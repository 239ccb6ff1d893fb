using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel
{
  /// <summary>
  /// Orders display texts naturally through DisplayId, so that numeric parts compare as numbers.
  /// </summary>
  internal class DisplayTextComparer : IComparer<string>
  {
    #region IComparer<string> implementation

    /// <summary>
    /// Call <see cref="DisplayTextComparer.CompareStatic"/>.
    /// </summary>
    /// <remarks>
    /// Method created to have possibility to call <see cref="DisplayTextComparer.CompareStatic"/> from type without creation of object.
    /// </remarks>
    /// <param name="xDisplayText">First string for compare.</param>
    /// <param name="yDisplayText">Second string for compare.</param>
    /// <returns>Returns <see cref="DisplayTextComparer.CompareStatic"/> result.</returns>
    public int Compare(string xDisplayText, string yDisplayText)
    {
      return CompareStatic(xDisplayText, yDisplayText);
    }

    #endregion

    #region funcs

    /// <summary>
    /// Performs natural comparison of the display texts passed by parameters.
    /// </summary>
    /// <param name="xDisplayText">First string for compare.</param>
    /// <param name="yDisplayText">Second string for compare.</param>
    /// <returns>Returns comparison result of the <paramref name="xDisplayText"/> and <paramref name="yDisplayText"/>.</returns>
    public static int CompareStatic(string xDisplayText, string yDisplayText)
    {
      DisplayId xDisplayId = new DisplayId(xDisplayText);
      DisplayId yDisplayId = new DisplayId(yDisplayText);
      return xDisplayId.CompareTo(yDisplayId);
    }
    #endregion
  }
}

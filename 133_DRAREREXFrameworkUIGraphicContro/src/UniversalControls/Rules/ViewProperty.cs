/*
 * Describes one kind of property view a rule may hold: the view type, an allowed count range
 * (minCount to maxCount, both 1 by default) and a uniqueness flag. All values are fixed at
 * construction.
 */
#region Usings

using System;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls.Rules
{
    public class ViewProperty
    {
        #region Constructor

        public ViewProperty(Type type, int minCount = 1, int maxCount = 1, bool unique = false)
        {
            Type = type;
            Count = new NumberRange(minCount, maxCount);
            IsUnique = unique;
        }

        #endregion

        #region Public properties

        public Type Type { get; }
        public NumberRange Count { get; }
        public bool IsUnique { get; }

        #endregion
    }
}

/*
 * Merges one mask into another cell by cell through a list of filters. For each cell, every filter
 * whose Check accepts the applied mask's value writes its Apply value into the current mask, so a
 * later matching filter overwrites an earlier one.
 */
namespace DRAREREX.Framework.UI.GraphicControls.PrimitiveView.Primitive
{
    using global::System.Collections.Generic;
    using Norvivio.Bl.Primitive;
    using BaseUtils.Logging;
    using DRAREREX.Framework.Utility.Geometry;
    using Mask = Norvivio.Bl.Primitive.Mask;

    public class MaskMerger
    {
        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<MaskMerger>();

        private readonly IList<IMaskFilter> _maskFilters;

        public MaskMerger(params IMaskFilter[] maskFilters)
        {
            // Filter order is kept as given, and that order decides which write wins when several
            // filters match the same cell.
            _maskFilters = new List<IMaskFilter>(maskFilters);
        }

        public bool Merge(Mask currentMask, Mask appliedMask)
        {
            if (!checkSameLength(currentMask, appliedMask))
            {
                Log.Error("Incorrect size of the superposable applyedMask.");
                return true;
            }

            // some cells were changed... let's notify about it
            var maskChanged = false;

            for (var i = 0; i < currentMask.Mask_.Count; i++)
            {
                foreach (var maskFilter in _maskFilters)
                {
                    if (maskFilter.Check(appliedMask.Mask_[i]))
                    {
                        var maskCellValue = maskFilter.Apply();
                        // cell was changed
                        maskChanged |= currentMask.Mask_[i] != maskCellValue;
                        currentMask.Mask_[i] = maskCellValue;
                    }
                }
            }
            return maskChanged;
        }

        private static bool checkSameLength(Mask currentMask, Mask applyedMask)
        {
            return currentMask.Mask_.Count == applyedMask.Mask_.Count;
        }
    }
}

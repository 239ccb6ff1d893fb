/*
 * Overlays one mask onto another cell by cell through an ordered list of filters. For each cell,
 * every filter whose Check accepts the applied mask's value writes its Apply result into the
 * current mask. Filters run in list order, so a later filter overwrites an earlier one on the same
 * cell. Merge edits currentMask's array in place and returns whether any cell's value changed.
 */
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.Utility.Geometry
{
    public class MaskMerger
    {
        private readonly IList<IMaskFilter> _maskFilters;

        public MaskMerger(params IMaskFilter[] maskFilters)
        {
            // Copies the params array, so later changes to the caller's array do not alter the
            // filter list.
            _maskFilters = new List<IMaskFilter>(maskFilters);
        }

        public bool Merge(ref Mask currentMask, Mask applyedMask)
        {
            // Both dimensions must match. The loops run
            // over currentMask's dimensions.
            if (!checkSameLength(currentMask, applyedMask))
            {
                Guard.LogAndFail("Incorrect size of the superposable applyedMask.");

                // If LogAndFail returns, the merge reports true and leaves currentMask untouched.
                return true;
            }

            bool isHistoryAfterMerge = false;

            for (int y = 0; y < currentMask.Data.GetLength(Mask.Y_AXIS); y++)
            {
                for (int x = 0; x < currentMask.Data.GetLength(Mask.X_AXIS); x++)
                {
                    foreach (var filter in _maskFilters)
                    {
                        if (filter.Check(applyedMask.Data[y, x]))
                        {
                            var filteredResult = filter.Apply();
                            if (!isHistoryAfterMerge)
                            {
                                // The flag is set only when a cell's old value differs from the
                                // written one. Once true, it stays true. For example, a cell that
                                // was false and receives true sets it.
                                isHistoryAfterMerge = currentMask.Data[y, x] != filteredResult;
                            }

                            currentMask.Data[y, x] = filteredResult;
                        }
                    }
                }
            }

            return isHistoryAfterMerge;
        }

        private static bool checkSameLength(Mask currentMask, Mask applyedMask)
        {
            return currentMask.Data.GetLength(Mask.Y_AXIS) == applyedMask.Data.GetLength(Mask.Y_AXIS)
                && currentMask.Data.GetLength(Mask.X_AXIS) == applyedMask.Data.GetLength(Mask.X_AXIS);
        }
    }
}

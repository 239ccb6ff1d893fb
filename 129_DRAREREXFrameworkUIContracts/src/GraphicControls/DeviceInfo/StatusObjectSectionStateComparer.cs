/*
 * Defines three section states and ranks them Green < Yellow < Red, the same order as their
 * numeric values. Compare, Worse and Worst use this rank to pick which state to show.
 */
using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    public enum StatusObjectSectionState
    {
        Green = 0,
        Yellow = 1,
        Red = 2
    }

    /// <summary>
    /// Определяет, какое состояние секции объекта является предпочтительнее, аля выше рангом. Чем выше состояние, тем
    /// выше приоритетность для отображения индикатора.
    /// </summary>
    public static class StatusObjectSectionStateComparer
    {
        /// <summary>
        /// Returns 0, -1 or 1. The checks run in order: equal, first is Green (lowest), first is
        /// Red (highest). What remains is a Yellow first argument, which ranks below anything but
        /// Green. Example: Compare(Yellow, Red) reaches the last test and gives -1.
        /// </summary>
        public static int Compare(StatusObjectSectionState firstState, StatusObjectSectionState secondState)
        {
            if (firstState == secondState)
            {
                return 0;
            }
            
            if (firstState == StatusObjectSectionState.Green)
            {
                return -1;
            }

            if (firstState == StatusObjectSectionState.Red)
            {
                return 1;
            }

            if (secondState != StatusObjectSectionState.Green)
            {
                return -1;
            }
            
            return 1;
        }

        /// <summary>
        /// Keeps the worst state seen so far and returns Green for an empty sequence. Red ends the
        /// scan at once. Example: Yellow, Green, Red, Yellow sets Yellow, skips Green, and returns
        /// Red without reading the fourth item.
        /// </summary>
        public static StatusObjectSectionState Worst(IEnumerable<StatusObjectSectionState> states)
        {
            var worst = StatusObjectSectionState.Green;
            foreach (var state in states)
            {
                if (state.Worse(worst))
                {
                    if (state == StatusObjectSectionState.Red)
                    {
                        return StatusObjectSectionState.Red;
                    }

                    worst = state;
                }
            }

            return worst;
        }

        public static bool IsNormalState(this StatusObjectSectionState state)
        {
            return state == StatusObjectSectionState.Green;
        }

        public static bool IsCriticalState(this StatusObjectSectionState state)
        {
            return state == StatusObjectSectionState.Red;
        }

        /// <summary>
        /// The comparison is strict, so an equal state is not worse and Worst replaces its running
        /// value only with a higher-ranked state.
        /// </summary>
        public static bool Worse(this StatusObjectSectionState state, StatusObjectSectionState other)
        {
            return Compare(state, other) > 0;
        }
    }
}

/*
 * Wraps the video-frame button dock style and the layout sort mode in small immutable objects.
 * Each wrapper's text is its localized enum name, and equality compares the wrapped value instead
 * of the reference. Each value is set once in the constructor and exposed read-only. The ==
 * operator and Equals(object) both lead to a private equals that compares enum values. GetHashCode
 * uses the same value, so equal wrappers hash alike.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public sealed class VideoFrameButtonDockStyleWrapper
    {
        public VideoFrameButtonDockStyleWrapper(VideoFrameButtonDockStyle dockStyle)
        {
            DockStyle = dockStyle;
        }

        public VideoFrameButtonDockStyle DockStyle { get; }

        public override string ToString()
        {
            // Display text comes from the EnumToLocalizedString extension applied to the wrapped
            // value.
            return DockStyle.EnumToLocalizedString();
        }

        public static bool operator ==(VideoFrameButtonDockStyleWrapper dockStyle1, VideoFrameButtonDockStyleWrapper dockStyle2)
        {
            // Two null operands compare equal, and a null left with a non-null right is unequal; a
            // non-null left hands off to Equals, which returns false for a null right.
            if (ReferenceEquals(dockStyle1, null))
            {
                return ReferenceEquals(dockStyle2, null);
            }

            return dockStyle1.Equals(dockStyle2);
        }
        public static bool operator !=(VideoFrameButtonDockStyleWrapper dockStyle1, VideoFrameButtonDockStyleWrapper dockStyle2)
        {
            if (ReferenceEquals(dockStyle1, null))
            {
                return false;
            }

            return !dockStyle1.Equals(dockStyle2);
        }

        public override bool Equals(object obj)
        {
            // A null argument or an object of another type fails the cast, so both give false.
            var otherDockStyle = obj as VideoFrameButtonDockStyleWrapper;
            if (ReferenceEquals(otherDockStyle, null))
            {
                return false;
            }

            return equals(otherDockStyle);
        }
        private bool equals(VideoFrameButtonDockStyleWrapper other)
        {
            // Two separate wrappers built from the same dock style are equal.
            return other.DockStyle == DockStyle;
        }
        public override int GetHashCode()
        {
            // Hashes the enum value to stay consistent with equals.
            return DockStyle.GetHashCode();
        }
    }
    
    public sealed class LayoutSortModeWrapper
    {
        public LayoutSortModeWrapper(LayoutSortMode sortMode)
        {
            SortMode = sortMode;
        }
 
        public LayoutSortMode SortMode { get; }

        public override string ToString()
        {
            return SortMode.EnumToLocalizedString();
        }

        public static bool operator ==(LayoutSortModeWrapper sortMode1, LayoutSortModeWrapper sortMode2)
        {
            if (ReferenceEquals(sortMode1, null))
            {
                // Null equals only null, as in the dock style wrapper.
                return ReferenceEquals(sortMode2, null);
            }

            return sortMode1.Equals(sortMode2);
        }
        public static bool operator !=(LayoutSortModeWrapper sortMode1, LayoutSortModeWrapper sortMode2)
        {
            if (ReferenceEquals(sortMode1, null))
            {
                return false;
            }

            return !sortMode1.Equals(sortMode2);
        }

        public override bool Equals(object obj)
        {
            var otherSortMode = obj as LayoutSortModeWrapper;
            if (ReferenceEquals(otherSortMode, null))
            {
                return false;
            }

            return equals(otherSortMode);
        }
        private bool equals(LayoutSortModeWrapper other)
        {
            // Only the wrapped sort mode is compared; the wrappers' identity plays no part.
            return other.SortMode == SortMode;
        }
        public override int GetHashCode()
        {
            return SortMode.GetHashCode();
        }
    }
}

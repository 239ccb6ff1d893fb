/*
 * Holds the title text blocks for one source over a time span, together with their format, plus an
 * event-args type that passes one such sample. TitleObject equality checks the source, both times,
 * the number of title blocks and the format; it does not compare the blocks' contents.
 * TitleTextFormat compares area, opacity, font and key words, matching the key words without
 * regard to order.
 */
using System;


using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer.AppData;
using Norvivio.Bl.Primitive;
using System.Collections.Generic;
using System.Linq;
using RectangleF = System.Drawing.RectangleF;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public class TextEventSourceDataChangedEventArgs : EventArgs
    {
        public TextEventSourceDataChangedEventArgs(TitleObject sample)
        {
            Sample = sample;
        }

        public TitleObject Sample { get; }

    }
    /// <summary>
    /// Contain title blocks for given time range.
    /// </summary>
    public class TitleObject : IEquatable<TitleObject>
    {
        /// <summary>
        /// Arguments are stored unchecked and the collection is kept as given. A null titles
        /// collection is accepted here but makes Equals and GetHashCode throw when they read its
        /// Count.
        /// </summary>
        public TitleObject(string textSource, DateTime beginDateTime, DateTime endDateTime, IReadOnlyCollection<TextBlock> titles, TitleTextFormat textFormat)
        {
            TextSource = textSource;
            BeginDateTime = beginDateTime;
            EndDateTime = endDateTime;
            Titles = titles;
            TextFormat = textFormat;
        }

        public string TextSource { get; }

        public DateTime BeginDateTime { get; }

        public DateTime EndDateTime { get; }

        public IReadOnlyCollection<TextBlock> Titles { get; }

        public TitleTextFormat TextFormat { get; }

        #region Implementation of IEquatable<TitleObject>

        public bool Equals(TitleObject other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Only Titles.Count is compared, so two objects holding the same number of different
            // blocks are equal.
            return TextSource == other.TextSource &&
                   BeginDateTime.Equals(other.BeginDateTime) &&
                   EndDateTime.Equals(other.EndDateTime) &&
                   Titles.Count == other.Titles.Count &&
                   TextFormat == other.TextFormat;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // An exact type match is required, so a subclass instance never equals a base instance
            // through this path.
            if (obj.GetType() != GetType())
                return false;

            var comparedTitle = obj as TitleObject;
            return comparedTitle != null && Equals(comparedTitle);
        }


        public override int GetHashCode()
        {
            // TextFormat is left out of the hash. This still keeps it consistent with Equals,
            // because objects that Equals treats as equal always hash alike.
            return HashCodeUtility.GetHashForObjects(TextSource, BeginDateTime, EndDateTime, Titles.Count);
        }

        #endregion
    }

    /// <summary>
    /// Contain title format.
    /// </summary>
    public struct TitleTextFormat : IEquatable<TitleTextFormat>
    {
        /// <summary>
        /// Title area (in percentages)
        /// </summary>
        public RectangleF Area;

        /// <summary>
        /// The opacity. (0, 1)
        /// </summary>
        public double Opacity;

        /// <summary>
        /// Title Font.
        /// </summary>
        public Font Font;

        /// <summary>
        /// The key words. 
        /// </summary>
        public IList<KeyWords.Types.KeyWord> KeyWords;

        #region Implementation of IEquatable<TitleTextFormat>

        public bool Equals(TitleTextFormat other)
        {
            // Font is compared with static object.Equals, so two null fonts match. Key words go
            // through a helper that compares the collections without regard to order.
            return Area.Equals(other.Area) &&
                   Opacity.Equals(other.Opacity) &&
                   Equals(Font, other.Font) &&
                   CollectionHelper.CollectionEqualsWithoutOrder(KeyWords, other.KeyWords);
        }

        public override bool Equals(object obj)
        {
            if (obj is TitleTextFormat)
            {
                TitleTextFormat other = (TitleTextFormat) obj;
                return Equals(other);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(Area, Opacity, Font, KeyWords);
        }

        public static bool operator ==(TitleTextFormat left, TitleTextFormat right)
        {
            return left.Equals(right);
        }
        public static bool operator !=(TitleTextFormat left, TitleTextFormat right)
        {
            return !left.Equals(right);
        }

        #endregion
    }
}

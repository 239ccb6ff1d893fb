/*
 * A run of text in one direction that can split into child runs, rebuilt lazily by CheckRegions
 * after construction or SetText marks them stale. updateRegions walks the text, asks IsRtl and
 * IsSpecial for each character, and starts a child wherever the direction changes. CharPosToCoord
 * and CoordToCharPos recurse through the children with a caller-supplied measure function,
 * mirroring coordinates inside RTL runs. Append and ConvertLROToRTL assemble text run by run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.UI.GraphicControls.UniversalControls
{
    public class TextRegion
    {
        public int Start { get; private set; }
        public int Length { get; private set; }
        public bool RTL { get; private set; }
        public string Text { get; protected set; }

        /// <summary>
        /// Null for a leaf; every method then measures or copies Text directly.
        /// </summary>
        protected List<TextRegion> Regions;

        public TextRegion(string text, int start, int length, bool rtl, bool canCreateChildren)
        {
            Start = start;
            Length = length;
            RTL = rtl;
            // Text holds only this run's characters, so a child's Start is relative to its
            // parent's Text.
            Text = text.Substring(start, length);
            // Only RTL runs allowed to have children are split later; LTR runs stay leaves.
            _invalidRegions = canCreateChildren && RTL;
        }

        public string Append(string text, bool isRTL)
        {
            CheckRegions();

            if (Regions == null)
            {
                var res = text.Length;
                var r = Text;
                // A leaf goes after the accumulated text only when both it and the caller are LTR;
                // otherwise it is put in front.
                if (RTL | isRTL)
                    res = 0;
                return text.Insert(res, r);
            }

            foreach (var region in Regions)
            {
                text = region.Append(text, RTL);
            }
            return text;
        }

        public virtual string ConvertLROToRTL(string text)
        {
            CheckRegions();

            if (Regions == null)
            {
                // A leaf drops leading U+202D characters and appends its text with character order
                // unchanged; only run order is reversed.
                var t = Text.TrimStart('\u202D');
                return text.Insert(text.Length, t);
            }
            
            // Reverse works in place, so the stored children stay reversed.
            Regions.Reverse();
            foreach (var region in Regions)
            {
                text = region.ConvertLROToRTL(text);
            }
            return text;
        }

        public void SetText(string text)
        {
            if (Text == text)
                return;

            Text = text;
            // A width of 0 means not yet measured.
            _width = 0;
            _invalidRegions = true;
        }

        protected void CheckRegions()
        {
            if (!_invalidRegions) 
                return;

            updateRegions();
            _invalidRegions = false;
        }

        private void updateRegions()
        {
            var regions = new List<TextRegion>();

            var prevRtl = false;
            var prevStart = 0;

            var prevSpecial = false;
            var prevSpecialPos = 0;

            var prevChar = '!';

            // The loop runs one past the end, where nextRtl is forced to differ from prevRtl so
            // the last run is closed.
            for (var i = 0; i <= Text.Length; i++)
            {
                var isEnd = (i == Text.Length);

                var nextRtl = !isEnd ? IsRtl(i, prevRtl, prevChar) : !prevRtl;

                var nextSpecial = !isEnd ? IsSpecial(Text[i]) : !prevSpecial;

                if ((nextRtl != prevRtl) && (i > prevStart))
                {
                    var end = i;
                    // When a run whose direction is foreign to this region ends in special
                    // characters, the cut moves back to where those specials began, handing them
                    // to the next run. In an RTL region, 'a12.b' yields 'a', '12' and '.b'.
                    if ((prevRtl != RTL) && !isEnd && prevSpecial)
                        end = prevSpecialPos;
                    
                    regions.Add(new TextRegion(Text, prevStart, end - prevStart, prevRtl, CanChildCreateRegions));
                    prevStart = end;
                }

                // prevSpecialPos marks where the current streak of special or non-special
                // characters began.
                if (prevSpecial != nextSpecial)
                    prevSpecialPos = i;

                prevRtl = nextRtl;
                prevSpecial = nextSpecial;
                if (!isEnd)
                    prevChar = Text[i];

                // The low half of a surrogate pair is skipped, so the pair is classified once.
                i += (i < Text.Length) && char.IsSurrogatePair(Text, i) ? 1 : 0;
            }

            // A single run is not stored unless CanChildCreateRegions is true, which leaves this
            // region a leaf.
            if (CanChildCreateRegions || (regions.Count > 1))
                Regions = regions;
        }

        protected virtual bool IsRtl(int index, bool prevRtl, char prevChar)
        {
            // Digits are LTR and other characters RTL. A special character keeps prevRtl unless it
            // follows another special, which makes it RTL, except for the second '/' of '//'.
            return IsSpecial(Text[index])
                       ? (IsSpecial(prevChar) && ((prevChar != '/') || (Text[index] != '/')) ? !char.IsDigit(Text[index]) : prevRtl)
                       : !char.IsDigit(Text[index]);
        }

        protected virtual bool IsSpecial(char c)
        {
            return (c == '.') || (c == ',') || (c == '/') || (c == ':');
        }

        protected virtual bool CanChildCreateRegions { get { return false; } }

        public int GetWidth(Func<string, int> measure)
        {
            CheckRegions();
            // A measured width of 0 is not cached, so text that measures 0 is measured again on
            // every call.
            if (_width == 0 && Text.Length > 0)
                _width = measure(Text);
            return _width;
        }

        protected int DirectionFactor { get { return RTL ? -1 : 1; } }

        private int localCoord(int coord, Func<string, int> measure)
        {
            // Inside an RTL run, coordinates count from the right edge.
            return RTL ? GetWidth(measure) - coord : coord;
        }

        public int CharPosToCoord(int charPos, Func<string, int> measure)
        {
            CheckRegions();
            // Starts at the leading edge (0, or the full width when RTL) and steps by whole child
            // widths in reading direction up to the child holding charPos; a position on a
            // boundary belongs to the earlier child. In RTL the containing child's width is also
            // stepped over, landing on its left edge, before its own result is added.
            var coord = localCoord(0, measure);
            if (Regions != null)
            {
                var pos = 0;
                var started = true;
                for (var i = 0; (i < Regions.Count) && started; i++)
                {
                    var region = Regions[i];
                    pos += region.Length;
                    started = charPos > pos;
                    if (started || RTL)
                        coord += region.GetWidth(measure) * DirectionFactor;
                    if (!started)
                        coord += region.CharPosToCoord(charPos - region.Start, measure);
                }
            }
            else
                coord += charPos > 0 ? measure(Text.Substring(0, charPos)) * DirectionFactor : 0;

            return coord;
        }

        public int CoordToCharPos(int coord, Func<string, int> measure)
        {
            CheckRegions();
            coord = localCoord(coord, measure);
            if ((Regions != null) && (Regions.Count > 0))
            {
                int x = 0;
                for (int i = 0; i < Regions.Count; i++)
                {
                    var w = Regions[i].GetWidth(measure);
                    // The first child whose right edge reaches coord takes it; coordinates past
                    // the end go to the last child.
                    if ((x + w >= coord) || (i == Regions.Count - 1))
                    {
                        var offset = coord - x;
                        // In RTL the offset, counted from the child's right edge, is turned back
                        // into one counted from its left edge, as the child expects.
                        if (RTL)
                            offset = Regions[i].GetWidth(measure) - offset;
                        return Regions[i].Start + Regions[i].CoordToCharPos(offset, measure);
                    }
                    x += w;
                }
            }
            else
            {
                var start = 0;
                // A trailing newline is left out of the search range; text that starts with a
                // newline always maps to 0.
                var end = Text.StartsWith("\n") ? 0 : Text.Length + (Text.EndsWith("\n") ? -1 : 0);

                int wStart = 0;
                int wEnd = GetWidth(measure);
                // Binary search for the prefix widths around coord, returning the nearer boundary.
                // Example: 'abcd' with 10 per character and coord 23 narrows to 20 and 30, and
                // returns 2.
                while (end > start + 1)
                {
                    var middle = (start + end) / 2;
                    var w = measure(Text.Substring(0, middle));
                    if (w < coord)
                    {
                        start = middle;
                        wStart = w;
                    }
                    else
                    {
                        end = middle;
                        wEnd = w;
                    }
                }
                return wEnd - coord <= coord - wStart ? end : start;
            }
            throw new Exception("Shouldn't be here");
        }

        public bool StartsFromRTL
        {
            get
            {
                CheckRegions();
                // A leaf run reports false.
                return (Regions != null) && Regions.Any() && Regions.First().RTL;
            }
        }

        private int _width;
        private bool _invalidRegions;
    }
}

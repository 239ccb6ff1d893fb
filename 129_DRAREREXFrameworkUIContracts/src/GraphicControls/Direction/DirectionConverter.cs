/*
 * Maps between a flags Orientation and pairs of sector angles. The circle is split into eight
 * equal sectors, each tied to one compass orientation, with East centred on zero.
 * ConvertAnglesToOrientation ORs together the orientations whose sector bounds appear among the
 * given pairs. ConvertOrientationToAngle lists the bounds of each orientation that is set in the
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Direction
{
    public static class DirectionConverter
    {
        private const float PRECISION = 0.01f;

        private static readonly IDictionary<int, Orientation> _orientations = new Dictionary<int, Orientation>
        {
            { 0, Orientation.East },
            { 1, Orientation.NorthEast },
            { 2, Orientation.North },
            { 3, Orientation.NorthWest },
            { 4, Orientation.West },
            { 5, Orientation.SouthWest },
            { 6, Orientation.South },
            { 7, Orientation.SouthEast }
        };


        /// <summary>
        /// With eight entries the width is 45 degrees and the origin is -22.5, so sector n spans
        /// -22.5+45n to -22.5+45(n+1). For North (n=2) that is 67.5 to 112.5; for SouthEast (n=7)
        /// it is 292.5 to 337.5, with no wrap to negative angles.
        /// </summary>
        private static float _width = (360f / _orientations.Count);
        private static float _origin = (_width / 2) * -1;

        public static Orientation ConvertAnglesToOrientation(IEnumerable<Pair<float, float>> angles)
        {
            Guard.ArgumentNotNull(angles, nameof(angles));
            var resultOrientation = Orientation.None;

            foreach (var orientation in _orientations)
                resultOrientation |= getOrientation(angles, orientation.Key, orientation.Value);

            return resultOrientation;
        }

        public static IEnumerable<Pair<float, float>> ConvertOrientationToAngle(Orientation orientations)
        {
            var angles = new List<Pair<float, float>>();

            foreach (var orientation in _orientations)
            {
                var angle = getAngles(orientations, orientation.Key, orientation.Value);
                if (angle != null)
                    angles.Add(angle);
            }
            return angles;
        }

        private static Orientation getOrientation(IEnumerable<Pair<float, float>> angles, int number, Orientation orientation)
        {

            var firstAngle = getFirstAngleFor(number);
            var secondAngle = getSecondAngleFor(number);

            // A pair matches only if both of its bounds are within 0.01 of the sector's bounds.
            // Pairs spanning any other range, or given in swapped order, add nothing.
            var inputOrientation = angles.FirstOrDefault(p => Math.Abs(p.First - firstAngle) <= PRECISION && Math.Abs(p.Second - secondAngle) <= PRECISION);
            return inputOrientation != null ? orientation : Orientation.None;
        }

        private static Pair<float, float> getAngles(Orientation orientations, int number, Orientation orientation)
        {
            // A sector is included only when every bit of its orientation is set in the flags.
            return (orientations & orientation) == orientation
                ? new Pair<float, float>(getFirstAngleFor(number), getSecondAngleFor(number))
                : null;
        }

        private static float getFirstAngleFor(int number) => _origin + (number * _width);

        private static float getSecondAngleFor(int number) => _origin + ((number + 1) * _width);
    }
}

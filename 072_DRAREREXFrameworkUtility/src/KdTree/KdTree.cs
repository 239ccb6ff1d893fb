/*
 * Builds a static two-dimensional k-d tree over an array of items and answers rectangle and radius
 * queries with the original indexes of matching items. The constructor copies each item's x and y
 * into the interleaved Coords array, with Ids holding each entry's original index. It then
 * reorders both in place so that each large range's middle entry is the median on that depth's
 * axis, alternating between x and y. Queries walk the same ranges using an explicit stack of
 * (left, right, axis) triples and scan ranges of at most NodeSize + 1 entries linearly.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAREREX.Framework.Utility.KdTree
{
    public class KdTree<T> : IKdTree<T>
    {
        public double[] Coords { get; }
        public int[] Ids { get; }
        public int NodeSize { get; }
        public T[] Points { get; }

        /// <summary>
        /// Without selectors, each item must be a double[] with x at index 0 and y at index 1, or
        /// the cast throws. Points keeps the caller's array as given.
        /// </summary>
        public KdTree(T[] points, Func<T, double> getX = null, Func<T, double> getY = null, int nodeSize = 64)
        {
            getX = getX ?? (p => ((double[])(object)p)[0]);
            getY = getY ?? (p => ((double[])(object)p)[1]);

            NodeSize = nodeSize;
            Points = points;

            Ids = new int[points.Length];
            Coords = new double[points.Length * 2];

            for (var i = 0; i < points.Length; i++)
            {
                Ids[i] = i;
                Coords[2 * i] = getX(points[i]);
                Coords[2 * i + 1] = getY(points[i]);
            }

            sort(0, Ids.Length - 1, 0);
        }

        public List<int> Range(double minX, double minY, double maxX, double maxY)
        {
            // Popping yields axis, then right, then left, matching the order in which triples are
            // pushed below. With no points, right is -1, so the first triple is scanned as an
            // empty leaf.
            var stack = new Stack<int>(new[] { 0, Ids.Length - 1, 0 });
            var result = new List<int>();

            while (stack.Any())
            {
                var axis = stack.Pop();
                var right = stack.Pop();
                var left = stack.Pop();

                if (right - left <= NodeSize)
                {
                    for (var i = left; i <= right; i++)
                    {
                        var x = Coords[2 * i];
                        var y = Coords[2 * i + 1];
                        if (x >= minX && x <= maxX && y >= minY && y <= maxY) result.Add(Ids[i]);
                    }
                    continue;
                }

                // Entries left of m are no greater than m's coordinate on this axis and entries
                // right of it are no smaller, so each side is visited only if the query box
                // reaches it. E.g. left 0 and right 200 give m = 100.
                var m = (int)Math.Floor((left + right) / 2.0);

                var mx = Coords[2 * m];
                var my = Coords[2 * m + 1];

                if (mx >= minX && mx <= maxX && my >= minY && my <= maxY) result.Add(Ids[m]);

                var nextAxis = (axis + 1) % 2;

                if ((axis == 0 ? minX <= mx : minY <= my))
                {
                    stack.Push(left);
                    stack.Push(m - 1);
                    stack.Push(nextAxis);
                }

                if ((axis == 0 ? maxX >= mx : maxY >= my))
                {
                    stack.Push(m + 1);
                    stack.Push(right);
                    stack.Push(nextAxis);
                }
            }

            return result;
        }

        /// <summary>
        /// Descent is pruned using the square around the circle, while each candidate is tested by
        /// squared distance against r * r, so points exactly on the circle are included.
        /// </summary>
        public List<int> Within(double qx, double qy, double r)
        {
            var stack = new Stack<int>(new[] { 0, Ids.Length - 1, 0 });
            var result = new List<int>();
            var r2 = r * r;

            while (stack.Any())
            {
                var axis = stack.Pop();
                var right = stack.Pop();
                var left = stack.Pop();

                if (right - left <= NodeSize)
                {
                    for (var i = left; i <= right; i++)
                    {
                        if (squareDistance(Coords[2 * i], Coords[2 * i + 1], qx, qy) <= r2)
                            result.Add(Ids[i]);
                    }
                    continue;
                }

                var m = (int)Math.Floor((left + right) / 2.0);

                var mx = Coords[2 * m];
                var my = Coords[2 * m + 1];

                if (squareDistance(mx, my, qx, qy) <= r2)
                    result.Add(Ids[m]);

                var nextAxis = (axis + 1) % 2;

                var minX = qx - r;
                var minY = qy - r;

                var maxX = qx + r;
                var maxY = qy + r;

                if ((axis == 0 ? minX <= mx : minY <= my))
                {
                    stack.Push(left);
                    stack.Push(m - 1);
                    stack.Push(nextAxis);
                }

                if ((axis == 0 ? maxX >= mx : maxY >= my))
                {
                    stack.Push(m + 1);
                    stack.Push(right);
                    stack.Push(nextAxis);
                }
            }

            return result;
        }

        static double squareDistance(double ax, double ay, double bx, double by)
        {
            var dx = ax - bx;
            var dy = ay - by;
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// Recursively places the median of each range at its middle index, splitting on x at even
        /// depths and y at odd depths; ranges of NodeSize + 1 entries or fewer are left unordered.
        /// </summary>
        void sort(int left, int right, int depth)
        {
            if (right - left <= NodeSize)
                return;
            var m = (int)Math.Floor((right + left) / 2.0);
            select(m, left, right, depth % 2);
            sort(left, m - 1, depth + 1);
            sort(m + 1, right, depth + 1);
        }

        /// <summary>
        /// Floyd–Rivest selection on coordinate offset inc (0 for x, 1 for y). Afterwards entry k
        /// holds its sorted-order value, with no larger values before it and no smaller ones after
        /// it. Ranges longer than 600 entries are first narrowed by selecting within a smaller
        /// window around k.
        /// </summary>
        void select(int k, int left, int right, int inc)
        {
            while (right > left)
            {
                const int maxDepth = 600;

                if (right - left > maxDepth)
                {
                    var n = right - left + 1;
                    var m = k - left + 1;
                    var z = Math.Log(n);
                    var s = 0.5 * Math.Exp(2 * z / 3);

                    var sd = 0.5 * Math.Sqrt(z * s * (n - s) / n) * (m - n / 2 < 0 ? -1 : 1);
                    var newLeft = (int)Math.Max(left, Math.Floor(k - m * s / n + sd));
                    var newRight = (int)Math.Min(right, Math.Floor(k + (n - m) * s / n + sd));
                    select(k, newLeft, newRight, inc);
                }

                var t = Coords[2 * k + inc];
                var i = left;
                var j = right;

                // Moves the pivot to left, and swaps in right's entry if right holds a larger
                // value, so the partition scans stop at the ends of the range.
                swapItem(left, k);
                if (Coords[2 * right + inc] > t) swapItem(left, right);

                while (i < j)
                {
                    swapItem(i, j);
                    i++; j--;
                    while (Coords[2 * i + inc] < t) i++;
                    while (Coords[2 * j + inc] > t) j--;
                }

                // Puts the pivot at its final position j, then keeps only the side that contains
                // k.
                if (MathHelper.DoubleEqual(Coords[2 * left + inc], t)) swapItem(left, j);
                else swapItem(++j, right);

                if (j <= k) left = j + 1;
                if (k <= j) right = j - 1;
            }
        }

        static void swap<T0>(T0[] arr, int i, int j)
        {
            var tmp = arr[i];
            arr[i] = arr[j];
            arr[j] = tmp;
        }

        /// <summary>
        /// Moves an entry's id and both of its coordinates together, so Ids[i] always names the
        /// item whose coordinates are at Coords[2i] and Coords[2i+1].
        /// </summary>
        void swapItem(int i, int j)
        {
            swap(Ids, i, j);
            swap(Coords, 2 * i, 2 * j);
            swap(Coords, 2 * i + 1, 2 * j + 1);
        }
    }
}

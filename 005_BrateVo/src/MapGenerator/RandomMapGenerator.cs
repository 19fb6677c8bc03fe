using System;
using System.Collections.Generic;
using System.Linq;

namespace MapGenerator
{
    /// <summary>
    /// Lays out a random floor: the map is cut into a grid of sections, rooms ('.') sit inside
    /// some of them, the other sections hold a single corridor crossing, and corridors ('+') join
    /// neighbouring sections along a random spanning tree, so every room can be reached. The rest
    /// is wall ('#'). The same params and the same Random always give the same map.
    /// </summary>
    public class RandomMapGenerator
    {
        const char Wall = '#';
        const char Room = '.';
        const char Passage = '+';
        const int MinRoomSize = 3;
        // Cells kept free between a room and its section's edge, so rooms never touch each other
        // and corridors can run between them.
        const int SectionMargin = 2;
        const int MinSectionSize = MinRoomSize + SectionMargin * 2;

        struct Rect
        {
            public int Top, Left, Bottom, Right;
        }

        public char[,] GenerateRandomMap(RandomMapParams p, Random random)
        {
            int cols = p.Scale.Cols, rows = p.Scale.Rows;
            var map = new char[rows, cols];
            for (var r = 0; r < rows; r++)
                for (var c = 0; c < cols; c++)
                    map[r, c] = Wall;

            var maxGx = Math.Max(1, cols / MinSectionSize);
            var maxGy = Math.Max(1, rows / MinSectionSize);
            var roomCount = Math.Max(1, p.NumberOfRooms);
            var gy = Clamp((int)Math.Round(Math.Sqrt((double)roomCount * rows / cols)), 1, maxGy);
            var gx = Clamp((roomCount + gy - 1) / gy, 1, maxGx);
            if (gx * gy < roomCount) gy = Clamp((roomCount + gx - 1) / gx, 1, maxGy);
            roomCount = Math.Min(roomCount, gx * gy);

            // Which sections hold rooms: the first roomCount of a shuffled order.
            var order = Enumerable.Range(0, gx * gy).ToArray();
            for (var i = order.Length - 1; i > 0; i--)
            {
                var j = random.Next(i + 1);
                var t = order[i]; order[i] = order[j]; order[j] = t;
            }
            var hasRoom = new bool[gx * gy];
            foreach (var i in order.Take(roomCount)) hasRoom[i] = true;

            var areas = new Rect[gx * gy];
            for (var i = 0; i < areas.Length; i++)
            {
                int x0 = i % gx * cols / gx, x1 = (i % gx + 1) * cols / gx;
                int y0 = i / gx * rows / gy, y1 = (i / gx + 1) * rows / gy;
                var area = new Rect();
                if (hasRoom[i])
                {
                    var width = random.Next(MinRoomSize, x1 - x0 - SectionMargin * 2 + 1);
                    var height = random.Next(MinRoomSize, y1 - y0 - SectionMargin * 2 + 1);
                    area.Left = random.Next(x0 + SectionMargin, x1 - SectionMargin - width + 1);
                    area.Top = random.Next(y0 + SectionMargin, y1 - SectionMargin - height + 1);
                    area.Right = area.Left + width - 1;
                    area.Bottom = area.Top + height - 1;
                }
                else
                {
                    area.Left = area.Right = random.Next(x0 + SectionMargin, x1 - SectionMargin);
                    area.Top = area.Bottom = random.Next(y0 + SectionMargin, y1 - SectionMargin);
                }
                areas[i] = area;
                for (var r = area.Top; r <= area.Bottom; r++)
                    for (var c = area.Left; c <= area.Right; c++)
                        map[r, c] = hasRoom[i] ? Room : Passage;
            }

            // A random spanning tree over the section grid (Prim's order), then extra corridors.
            var joined = new HashSet<int> { random.Next(gx * gy) };
            var edges = new HashSet<Tuple<int, int>>();
            while (joined.Count < gx * gy)
            {
                var candidates = (from a in joined
                                  from b in Neighbours(a, gx, gy)
                                  where !joined.Contains(b)
                                  select Tuple.Create(Math.Min(a, b), Math.Max(a, b))).Distinct().OrderBy(e => e.Item1).ThenBy(e => e.Item2).ToArray();
                var edge = candidates[random.Next(candidates.Length)];
                edges.Add(edge);
                joined.Add(edge.Item1);
                joined.Add(edge.Item2);
            }
            for (var a = 0; a < gx * gy; a++)
            {
                foreach (var b in Neighbours(a, gx, gy).Where(b => b > a))
                {
                    if (!edges.Contains(Tuple.Create(a, b)) && random.Next(100) < p.DiggingRate) edges.Add(Tuple.Create(a, b));
                }
            }
            foreach (var edge in edges.OrderBy(e => e.Item1).ThenBy(e => e.Item2))
            {
                Dig(map, areas[edge.Item1], areas[edge.Item2], edge.Item2 - edge.Item1 == 1, random);
            }
            return map;
        }

        static IEnumerable<int> Neighbours(int i, int gx, int gy)
        {
            if (i % gx > 0) yield return i - 1;
            if (i % gx < gx - 1) yield return i + 1;
            if (i / gx > 0) yield return i - gx;
            if (i / gx < gy - 1) yield return i + gx;
        }

        /// <summary>
        /// A corridor from a door beside the first area (left of or above the second) out to a
        /// random line between the two, along it, and on to a door beside the second area.
        /// </summary>
        static void Dig(char[,] map, Rect a, Rect b, bool isHorizontal, Random random)
        {
            if (isHorizontal)
            {
                int from = a.Right + 1, to = b.Left - 1;
                int rowA = random.Next(a.Top, a.Bottom + 1), rowB = random.Next(b.Top, b.Bottom + 1);
                var mid = random.Next(from + 1, to);
                for (var c = from; c <= mid; c++) DigCell(map, rowA, c);
                for (var r = Math.Min(rowA, rowB); r <= Math.Max(rowA, rowB); r++) DigCell(map, r, mid);
                for (var c = mid; c <= to; c++) DigCell(map, rowB, c);
            }
            else
            {
                int from = a.Bottom + 1, to = b.Top - 1;
                int colA = random.Next(a.Left, a.Right + 1), colB = random.Next(b.Left, b.Right + 1);
                var mid = random.Next(from + 1, to);
                for (var r = from; r <= mid; r++) DigCell(map, r, colA);
                for (var c = Math.Min(colA, colB); c <= Math.Max(colA, colB); c++) DigCell(map, mid, c);
                for (var r = mid; r <= to; r++) DigCell(map, r, colB);
            }
        }

        static void DigCell(char[,] map, int row, int col)
        {
            if (map[row, col] == Wall) map[row, col] = Passage;
        }

        static int Clamp(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }
}

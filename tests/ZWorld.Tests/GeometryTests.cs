/*
 * Checks the maths of Astar and Geometry with fixed inputs: stepped paths with an optional stop
 * radius, parabolic arcs that carry a heading in z, troop formations turned by an angle, and
 * degrees, distances and line intersections. No scene is booted; each call takes and returns plain
 * vectors, lists or numbers.
 */
using System.Collections.Generic;
using Bases;
using UnityEngine;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>Paths, parabolas, troop matrices and line maths, against the comments' worked examples.</summary>
    public class GeometryTests
    {
        [Fact]
        public void StraightPathEndsOnTheTarget()
        {
            List<Vector2> path = Astar.findPath(Vector2.zero, new Vector2(20, 0));
            // Steps of 5 reach 10, then the last point is the target itself rather than 15.
            Assert.Equal(new[] { 0f, 5, 10, 20 }, path.ConvertAll(p => p.x));
            Assert.Equal(7.071f, Astar.findPath(Vector2.zero, new Vector2(0, 30))[1].y, 3);
            // A target 3 away gives an empty path.
            Assert.Empty(Astar.findPath(Vector2.zero, new Vector2(3, 0)));
            // With a stop radius of 7 the path ends at 15, which is 5 from the target.
            List<Vector2> stop = Astar.findPath(Vector2.zero, new Vector2(20, 0), 7);
            Assert.Equal(new[] { 0f, 5, 10, 15 }, stop.ConvertAll(p => p.x));
            // Running on a task with a 2 s wait makes a path that never ends fail the assert
            // instead of hanging the run; with radius 1, steps of 5 never land within 1 of 22, so
            // they pass it and stop at 25.
            var past = System.Threading.Tasks.Task.Run(() => Astar.findPath(Vector2.zero, new Vector2(22, 0), 1));
            Assert.True(past.Wait(2000), "a step over the stop radius never ends the path");
            Assert.Equal(new[] { 0f, 5, 10, 15, 20, 25 }, past.Result.ConvertAll(p => p.x));
        }

        [Fact]
        public void ParabolaBulgesAndCarriesHeadings()
        {
            List<Vector3> arc = Astar.findParabola(Vector2.zero, new Vector2(200, 0));
            // The last point sits exactly on the target in x and y; z holds a heading and is taken
            // from the result.
            Assert.Equal(new Vector3(200, 0, arc[arc.Count - 1].z), arc[arc.Count - 1]);
            Assert.True(arc[arc.Count / 2].y > 30);
            // The heading near the start is larger than near the end, as the arc rises and then
            // falls.
            Assert.True(arc[1].z > arc[arc.Count - 2].z);
            // The three extra arguments, 20, 0 and 50, give fewer points than the defaults.
            Assert.True(Astar.findParabola(Vector2.zero, new Vector2(200, 0), 20, 0, 50).Count < arc.Count);

            List<Vector2> vertex = Geometry.getParabolaVertex(Vector2.zero, new Vector2(200, 0));
            Assert.Equal(20f, vertex[vertex.Count / 2].y, 1);
            List<float> offsets = Geometry.getReviseDistances(-100, 30, 250, 20);
            Assert.Equal(8, offsets.Count);
            // The last of the eight offsets, index 7, matches -(-100 + 7 × 30)² / (2 × 250) + 20,
            // that is -12100 / 500 + 20 = -4.2.
            Assert.Equal(-(110f * 110) / 500 + 20, offsets[7], 3);
            Assert.Equal(offsets, Astar.getReviseDistances(-100, 30, 250, 20));
        }

        [Fact]
        public void TroopMatrixRowsAndColumns()
        {
            List<Vector2> row = Astar.GetRowMatrixVectors(Vector2.zero, 3, 10, 0);
            // Three points spaced 10 apart at angle 0 are centred on the given point; a count of 1
            // gives the point itself.
            Assert.Equal(new[] { -10f, 0, 10 }, row.ConvertAll(p => p.x));
            Assert.Equal(new Vector2(7, 7), Assert.Single(Astar.GetRowMatrixVectors(new Vector2(7, 7), 1, 10, 0)));
            List<Vector2> matrix = Astar.GetVectorTroopMatrix(Vector2.zero, 2, 2, 10, 10, 60);
            Assert.Equal(4, matrix.Count);
            // The second row's midpoint, (5, 8.660), is 10 × (cos 60°, sin 60°) from the origin.
            Assert.Equal(5f, (matrix[2].x + matrix[3].x) / 2, 3);
            Assert.Equal(8.660f, (matrix[2].y + matrix[3].y) / 2, 3);
            // An angle of -60° mirrors every point across the x axis.
            List<Vector2> mirrored = Astar.GetVectorTroopMatrix(Vector2.zero, 2, 2, 10, 10, -60);
            for (int i = 0; i < 4; i++)
            {
                Assert.Equal(matrix[i].x, mirrored[i].x, 3);
                Assert.Equal(-matrix[i].y, mirrored[i].y, 3);
            }
        }

        [Fact]
        public void DistancesDegreesAndIntersections()
        {
            Assert.Equal(90f, Geometry.getDegrees(Vector2.zero, new Vector2(0, 5)), 3);
            Assert.Equal(0f, Geometry.getDegrees(Vector2.one, Vector2.one));
            // A step of 10 along y measures 14.142, which is 10 × √2, while the same step along x
            // measures 10.
            Assert.Equal(14.142f, Geometry.get3DDistance(Vector2.zero, new Vector2(0, 10)), 3);
            Assert.Equal(10f, Geometry.get3DDistance(Vector2.zero, new Vector2(10, 0)), 3);
            // The 45° line from the origin meets its perpendicular through (2, 0) at (1, 1), and
            // (2, 0) lies 1.414, which is 2 / √2, from that line.
            Vector2 cross = Geometry.GetIntersection(Vector2.zero, 45, new Vector2(2, 0));
            Assert.Equal(1f, cross.x, 3);
            Assert.Equal(1f, cross.y, 3);
            Assert.Equal(1.414f, Geometry.GetPointDistanceToLine(Vector2.zero, new Vector2(4, 4), 45, new Vector2(2, 0)), 3);
            // With the segment ending at (0.5, 0.5), short of (1, 1), the result is 1000.
            Assert.Equal(1000f, Geometry.GetPointDistanceToLine(Vector2.zero, new Vector2(0.5f, 0.5f), 45, new Vector2(2, 0)));
        }
    }
}

/*
 * Checks the polygon and point helpers: containment by counting edge crossings, the centre of the
 * bounding box, random points drawn from a shrunk box with a fallback to the centre, and
 * straight-line distance.
 */
using Lanvetix.Models.Extensions;

namespace Lanvetix.Models.Tests;

public class MappingTests
{
    private static Polygon Shape(params double[][] coordinates) => new() { Coordinates = coordinates };

    /// <summary>
    /// A 100 by 100 square, so its centre is (50, 50).
    /// </summary>
    private static readonly Polygon Square = Shape([0, 0], [100, 0], [100, 100], [0, 100]);

    [Fact]
    public void Geometry_ContainsCenterRandomPointAndDistance()
    {
        Assert.True(Square.Contains(new Point { X = 50, Y = 50 }));
        Assert.False(Square.Contains(new Point { X = 150, Y = 50 }));
        var center = Square.GetCenter();
        Assert.Equal((50d, 50d), (center.X, center.Y));
        for (var i = 0; i < 20; i++)
        {
            var point = Square.GetRandomPoint();
            // Random points are expected from 10 up to but not including 90 on each axis, the box
            // shrunk by 10 on every side.
            Assert.True(point.X >= 10 && point.X < 90 && point.Y >= 10 && point.Y < 90, $"{point.X},{point.Y}");
        }
        // The offsets are 3 and 4, so the distance is 5.
        Assert.Equal(5, new Point { X = 1, Y = 2 }.Distance(new Point { X = 4, Y = 6 }));
    }

    [Fact]
    public void Contains_CountsCrossingsSoNotchesAndLinesAreOutside()
    {
        // A U shape: the notch between its arms lies inside the bounds but outside the shape.
        var u = Shape([0, 0], [30, 0], [30, 30], [20, 30], [20, 10], [10, 10], [10, 30], [0, 30]);

        // Counting rightward, (5,20) crosses edges at x 10, 20 and 30, an odd three, so it is
        // inside; (15,20) crosses only 20 and 30, an even two, so it is outside.
        Assert.True(u.Contains(new Point { X = 5, Y = 20 }));
        Assert.True(u.Contains(new Point { X = 25, Y = 20 }));
        Assert.False(u.Contains(new Point { X = 15, Y = 20 }));
        // Two points enclose no area, so even a point on their line is outside.
        Assert.False(Shape([0, 0], [10, 10]).Contains(new Point { X = 5, Y = 5 }));
    }

    [Fact]
    public void GetRandomPoint_FallsBackToTheCenterWhenNoTryLandsInside()
    {
        // This two-point shape contains nothing, so every try fails and the centre of its bounds,
        // (10, 20), is returned.
        var center = Shape([0, 0], [20, 40]).GetRandomPoint();

        Assert.Equal((10d, 20d), (center.X, center.Y));

        // One unit wide: the shrunk box holds no whole x to draw from.
        var narrow = Shape([0, 0], [1, 0], [1, 10], [0, 10]).GetRandomPoint();
        Assert.Equal((0.5, 5d), (narrow.X, narrow.Y));
    }
}

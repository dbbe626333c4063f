/*
 * Mutable point with double X and Y; the parameterless constructor leaves both at zero.
 */
namespace Geometry
{
    internal class Point2D
    {
        public Point2D()
        {
        }

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }
}

/*
 * Holds three components that only the constructor sets; Location uses X, Y and Z for latitude,
 * longitude and altitude.
 */
namespace TorteDex.Maths.LinearAlgebra
{
    /// <summary>
    /// A vector of three components.
    /// </summary>
    public class Vector3
    {
        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public Vector3(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}

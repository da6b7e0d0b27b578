using TorteDex.Maths.LinearAlgebra;

namespace TorteDex.Maths.Navigation
{
    /// <summary>
    /// A position on or above the Earth.
    /// </summary>
    public class Location
    {
        /// <summary>
        /// Latitude (deg) as X, longitude (deg) as Y and altitude (m) as Z.
        /// </summary>
        public Vector3 Lla { get; private set; }

        private Location(Vector3 lla)
        {
            Lla = lla;
        }

        public static Location CreateFromLla(double latitude, double longitude, double altitude)
        {
            return new Location(new Vector3(latitude, longitude, altitude));
        }
    }
}

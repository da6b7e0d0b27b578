using TorteDex.Maths.Kinematics;
using TorteDex.Maths.Navigation;

namespace TorteDex.Gis
{
    /// <summary>
    /// An actor is an object in the Gis environment that has a location and an
    /// orientation.
    /// </summary>
    public class Actor
    {
        /// <summary>
        /// Gets or sets the location of the actor.
        /// </summary>
        public Location Location { get; set; }

        /// <summary>
        /// Gets or sets the orientation of the actor.
        /// </summary>
        public Attitude Orientation { get; set; }
    }
}

/*
 * Base for Google Earth models. It holds a location and an attitude and calls overridable hooks
 * after each change. GeModelObject holds the plugin-side object that a subclass loads.
 */
using TorteDex.Maths.Kinematics;
using TorteDex.Maths.Navigation;

namespace TorteDex.Gis.GoogleEarth
{
    public class GeModel : GeBaseElement, IModel
    {
        private Location _location;
        private Attitude _attitude;

        public Location Location
        {
            get { return _location; }
            set
            {
                _location = value;
                OnLocationChanged();
            }
        }

        public Attitude Attitude
        {
            get { return _attitude; }
            set
            {
                _attitude = value;
                OnAttitudeChanged();
            }
        }

        public GeModel()
        {
            // Assigns through the setters, so the hooks run before any subclass constructor body.
            Location = Location.CreateFromLla(32.9563, -96.7142, 206.9592);
            Attitude = Attitude.NoRotation;
        }


        protected object GeModelObject;

        protected virtual void OnLocationChanged()
        {
        }

        protected virtual void OnAttitudeChanged()
        {
        }
    }
}

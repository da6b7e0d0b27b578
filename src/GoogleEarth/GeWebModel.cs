/*
 * Loads a KMZ model from a URL into Google Earth and keeps it at the model's location and
 * attitude. Loading blocks until the page script returns the plugin model object, then each update
 * tick rewrites its position and orientation.
 */
namespace TorteDex.Gis.GoogleEarth
{
    public class GeWebModel : GeModel
    {
        public const string PlaneModelUrl = "http://www.models.example/Downloads/SensorExplorer/temp/plane.kmz";
        public const string HumanModelUrl = "http://www.models.example/Downloads/SensorExplorer/temp/human_rot4.kmz";

        private readonly string _modelUrl;      

        public GeWebModel(string modelUrl)
        {
            _modelUrl = modelUrl;
        }

        public override void UpdateInGoogleEarth()
        {
            base.UpdateInGoogleEarth();

            // Runs on every tick whether or not anything changed, so a new Location or Attitude
            // shows on the next tick.
            GeMap.SetModelLocationAndAttitude(GeModelObject, Location, Attitude);
        }

        protected override void RawLoadIntoGoogleEarth()
        {
            base.RawLoadIntoGoogleEarth();

            GeModelObject = GeMap.LoadModel(_modelUrl);

            GeMap.SetModelLocationAndAttitude(GeModelObject, Location, Attitude);

            GEPlugin.KmlModelCoClass model = GeModelObject as GEPlugin.KmlModelCoClass;
            // Scales the model 20 times on each axis.
            model.getScale().set(20, 20, 20);
        }

        protected override void OnLocationChanged()
        {
            base.OnLocationChanged();
            // Returns early while no plugin object is loaded. Placement itself is done in
            // UpdateInGoogleEarth.
            if (GeModelObject == null)
            {
                return;
            }
        }

        protected override void OnAttitudeChanged()
        {
            base.OnAttitudeChanged();
            if (GeModelObject == null)
            {
                return;
            }
        }
    }
}

// Stand-in for the Google Earth browser plug-in's interop assembly (namespace GEPlugin), which is
// discontinued and can't be had. It renders nothing: it only keeps what the library tells it, so
// that a caller can read it back. Only the members that TorteDex.Gis calls are here.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace GEPlugin
{
    public interface IKmlObject
    {
    }

    public interface IGEPlugin
    {
        int VISIBILITY_AUTO { get; }
        int ALTITUDE_ABSOLUTE { get; }
        string LAYER_ROADS { get; }
        string LAYER_BUILDINGS { get; }
        string LAYER_TERRAIN { get; }
        string LAYER_TREES { get; }
        GEOptionsCoClass getOptions();
        GENavigationControlCoClass getNavigationControl();
        GELayerRootCoClass getLayerRoot();
        GEViewCoClass getView();
        GEFeatureContainerCoClass getFeatures();
        KmlCameraCoClass createCamera(string id);
        KmlLookAtCoClass createLookAt(string id);
        IKmlObject parseKml(string kml);
    }

    /// <summary>
    /// The plug-in object that the page hands to GeMapUiView.GeInitialized.
    /// </summary>
    public class GEPluginCoClass : IGEPlugin
    {
        private readonly GEOptionsCoClass _options = new GEOptionsCoClass();
        private readonly GENavigationControlCoClass _navigationControl = new GENavigationControlCoClass();
        private readonly GELayerRootCoClass _layerRoot = new GELayerRootCoClass();
        private readonly GEViewCoClass _view = new GEViewCoClass();
        private readonly GEFeatureContainerCoClass _features = new GEFeatureContainerCoClass();

        public int VISIBILITY_AUTO { get { return 2; } }
        public int ALTITUDE_ABSOLUTE { get { return 2; } }
        public string LAYER_ROADS { get { return "roads"; } }
        public string LAYER_BUILDINGS { get { return "buildings"; } }
        public string LAYER_TERRAIN { get { return "terrain"; } }
        public string LAYER_TREES { get { return "trees"; } }

        public GEOptionsCoClass getOptions() { return _options; }
        public GENavigationControlCoClass getNavigationControl() { return _navigationControl; }
        public GELayerRootCoClass getLayerRoot() { return _layerRoot; }
        public GEViewCoClass getView() { return _view; }
        public GEFeatureContainerCoClass getFeatures() { return _features; }
        /// <summary>
        /// The id is ignored and every field starts at 0, whereas the plug-in's create methods give
        /// the new object that id.
        /// </summary>
        public KmlCameraCoClass createCamera(string id) { return new KmlCameraCoClass(); }
        public KmlLookAtCoClass createLookAt(string id) { return new KmlLookAtCoClass(); }

        /// <summary>
        /// Keeps the text and, where the document holds a LookAt, its position and range.
        /// </summary>
        public IKmlObject parseKml(string kml)
        {
            KmlLookAtCoClass lookAt = null;
            XElement lookAtElement = XDocument.Parse(kml).Descendants().FirstOrDefault(e => e.Name.LocalName == "LookAt");
            if (lookAtElement != null)
            {
                lookAt = new KmlLookAtCoClass();
                lookAt.set(Read(lookAtElement, "latitude"), Read(lookAtElement, "longitude"), Read(lookAtElement, "altitude"),
                    ALTITUDE_ABSOLUTE, Read(lookAtElement, "heading"), Read(lookAtElement, "tilt"), Read(lookAtElement, "range"));
            }
            return new KmlDocumentCoClass(kml, lookAt);
        }

        private static double Read(XElement parent, string name)
        {
            XElement element = parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
            return element == null ? 0 : double.Parse(element.Value, CultureInfo.InvariantCulture);
        }
    }

    public class GEOptionsCoClass
    {
        public int AtmosphereVisibility { get; private set; }
        public int OceanWaterVisibility { get; private set; }
        public int ScaleLegendVisibility { get; private set; }
        public void setAtmosphereVisibility(int visibility) { AtmosphereVisibility = visibility; }
        public void setOceanWaterVisibility_(int visibility) { OceanWaterVisibility = visibility; }
        public void setScaleLegendVisibility(int visibility) { ScaleLegendVisibility = visibility; }
    }

    public class GENavigationControlCoClass
    {
        public int StreetViewEnabled { get; private set; }
        public int Visibility { get; private set; }
        public void setStreetViewEnabled(int enabled) { StreetViewEnabled = enabled; }
        public void setVisibility(int visibility) { Visibility = visibility; }
    }

    public class GELayerRootCoClass
    {
        private readonly Dictionary<string, GELayerCoClass> _layers = new Dictionary<string, GELayerCoClass>();

        public void enableLayerById(string id, int visibility)
        {
            getLayerById(id).setVisibility(visibility);
        }

        public GELayerCoClass getLayerById(string id)
        {
            GELayerCoClass layer;
            if (!_layers.TryGetValue(id, out layer))
            {
                layer = new GELayerCoClass();
                _layers.Add(id, layer);
            }
            return layer;
        }
    }

    public class GELayerCoClass
    {
        private int _visibility;
        public int getVisibility() { return _visibility; }
        public void setVisibility(int visibility) { _visibility = visibility; }
    }

    public class GEViewCoClass
    {
        private IKmlObject _abstractView;
        public IKmlObject getAbstractView() { return _abstractView; }
        /// <summary>
        /// This only stores the object, whereas the plug-in moves its displayed view there.
        /// </summary>
        public void setAbstractView(IKmlObject abstractView) { _abstractView = abstractView; }
    }

    public class GEFeatureContainerCoClass
    {
        public List<IKmlObject> Children { get; } = new List<IKmlObject>();
        /// <summary>
        /// The child is only kept in the list, whereas the plug-in shows appended features on the
        /// globe.
        /// </summary>
        public void appendChild(IKmlObject child) { Children.Add(child); }
    }

    public class KmlDocumentCoClass : IKmlObject
    {
        private readonly KmlLookAtCoClass _lookAt;

        public KmlDocumentCoClass(string kml, KmlLookAtCoClass lookAt)
        {
            Kml = kml;
            _lookAt = lookAt;
        }

        public string Kml { get; private set; }
        public IKmlObject getAbstractView() { return _lookAt; }
    }

    public class KmlCameraCoClass : IKmlObject
    {
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public double Altitude { get; private set; }
        public double Heading { get; private set; }
        public double Tilt { get; private set; }
        public double Roll { get; private set; }
        public void setLatitude(double latitude) { Latitude = latitude; }
        public void setLongitude(double longitude) { Longitude = longitude; }
        public void setAltitude(double altitude) { Altitude = altitude; }
        public void setHeading(double heading) { Heading = heading; }
        public void setTilt(double tilt) { Tilt = tilt; }
        public void setRoll(double roll) { Roll = roll; }
    }

    public class KmlLookAtCoClass : IKmlObject
    {
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public double Altitude { get; private set; }
        public int AltitudeMode { get; private set; }
        public double Heading { get; private set; }
        public double Tilt { get; private set; }
        public double Range { get; private set; }

        public void set(double latitude, double longitude, double altitude, int altitudeMode, double heading, double tilt, double range)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
            AltitudeMode = altitudeMode;
            Heading = heading;
            Tilt = tilt;
            Range = range;
        }
    }

    public class KmlModelCoClass : IKmlObject
    {
        private readonly KmlLocationCoClass _location = new KmlLocationCoClass();
        private readonly KmlOrientationCoClass _orientation = new KmlOrientationCoClass();
        private readonly KmlScaleCoClass _scale = new KmlScaleCoClass();
        public KmlLocationCoClass getLocation() { return _location; }
        public KmlOrientationCoClass getOrientation() { return _orientation; }
        public KmlScaleCoClass getScale() { return _scale; }
    }

    public class KmlLocationCoClass
    {
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        public double Altitude { get; private set; }

        public void setLatLngAlt(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }
    }

    public class KmlOrientationCoClass
    {
        public double Heading { get; private set; }
        public double Tilt { get; private set; }
        public double Roll { get; private set; }

        public void set(double heading, double tilt, double roll)
        {
            Heading = heading;
            Tilt = tilt;
            Roll = roll;
        }
    }

    public class KmlScaleCoClass
    {
        public double X { get; private set; }
        public double Y { get; private set; }
        public double Z { get; private set; }

        public void set(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }
}

/*
 * Drives the Google Earth plugin's view in one of two modes: a stationary camera, set by Location
 * and Orientation or by a look-at request, or a follow mode that keeps looking at a model's
 * location. Setters and look-at calls only store values and raise a dirty flag. The map's timer
 * calls UpdateInGoogleEarth, which writes the stored values into the plugin's KML camera or
 * look-at object. LoadIntoGoogleEarth must run first, because StartFollowingModel and every update
 * use the plugin objects and map view that it stores.
 */
using System;
using System.ComponentModel;
using TorteDex.Maths;
using TorteDex.Maths.Kinematics;
using TorteDex.Maths.LinearAlgebra;
using TorteDex.Maths.Navigation;
using GEPlugin;

namespace TorteDex.Gis.GoogleEarth
{
    public class GeCamera : GeBaseElement, ICamera, INotifyPropertyChanged
    {
        private Location _location;
        private Attitude _orientation;

        /// <summary>
        /// The mode of the camera.  In follow model mode the camera will be
        /// stationary with respect to the model. In stationary mode, the camera
        /// will be fixed with respect to the ground.
        /// </summary>
        public enum Mode
        {
            Stationary,
            FollowModel,
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Writable only in Stationary mode; otherwise it throws InvalidOperationException. Setting
        /// it cancels any pending look-at, so the next update applies the camera instead.
        /// </summary>
        public Location Location
        {
            get { return _location; }
            set
            {
                if (CurrentMode != Mode.Stationary)
                {
                    throw new InvalidOperationException();
                }
                _location = value;
                _lookAtRequested = false;
                _updateInGeNeeded = true;
            }
        }

        /// <summary>
        /// Same rules as Location: it is only allowed in Stationary mode and it overrides an
        /// earlier look-at request.
        /// </summary>
        public Attitude Orientation
        {
            get { return _orientation; }
            set
            {
                if (CurrentMode != Mode.Stationary)
                {
                    throw new InvalidOperationException();
                }
                _orientation = value;
                _lookAtRequested = false;
                _updateInGeNeeded = true;
            }
        }

        public Mode CurrentMode { get; private set; }

        // Only used in purely stationary mode.
        private double _lookAtLatitude;
        private double _lookAtLongitude;
        private double _altitude;
        private double _range;
        // Set by LookAtModel and LookAtPath, cleared by Location and Orientation: the later wins.
        private bool _lookAtRequested;

        // Only used when following a model.
        private IModel _referenceModel;
        private Vector3 _offsetFromModel;

        // Google Earth plugin objects
        private GEViewCoClass _geView;
        private IGEPlugin _gePlugin;
        private KmlLookAtCoClass _kmlLookAt;
        private KmlCameraCoClass _kmlCamera;

        // Google Earth properties.
        private bool _updateInGeNeeded;

        public GeCamera()
        {
            CurrentMode = Mode.Stationary;
        }

        /// <summary>
        /// Follow mode re-aims on every call so the view keeps up with a moving model, while
        /// stationary mode writes only when something changed since the last write.
        /// </summary>
        public override void UpdateInGoogleEarth()
        {
            base.UpdateInGoogleEarth();

            if (CurrentMode == Mode.FollowModel)
            {
                UpdateInGoogleEarthFollowModel(null, EventArgs.Empty);
            }
            else if (CurrentMode == Mode.Stationary && _updateInGeNeeded)
            {
                UpdateInGoogleEarthStationaryCamera();
            }
        }

        /// <summary>
        /// Reads the view from the stored map, so this throws a null reference unless
        /// LoadIntoGoogleEarth has already run.
        /// </summary>
        public void StartFollowingModel(IModel model, Vector3 offsetFromModel)
        {
            _referenceModel = model;
            _offsetFromModel = offsetFromModel;
            _geView = GeMap.GetGeView();
            CurrentMode = Mode.FollowModel;
        }

        /// <summary>
        /// Nothing is reapplied here. The stationary view returns on the next tick only if the
        /// dirty flag is already set, for example by a look-at call made while following.
        /// </summary>
        public void StopFollowingModel()
        {
            CurrentMode = Mode.Stationary;
        }

        /// <summary>
        /// Instruct the Google Earth view to fly to the given object, by setting
        /// the stationary camera to look at the model.
        /// </summary>
        public void LookAtModel(GeModel model)
        {
            Location modelLocation = model.Location;
            // Lla X, Y and Z are read as latitude, longitude and altitude, the same order in which
            // they are passed to the KML objects.
            _lookAtLatitude = modelLocation.Lla.X;
            _lookAtLongitude = modelLocation.Lla.Y;
            _altitude = modelLocation.Lla.Z;
            _range = 100; // 100m
            _lookAtRequested = true;
            _updateInGeNeeded = true;
        }

        /// <summary>
        /// Instruct the Google Earth view to fly to the given path, by setting
        /// the stationary camera to look at the center of the path.
        /// </summary>
        public void LookAtPath(IPath path)
        {
            // Aims at the midpoint of the path's bounding box and at its highest altitude.
            _lookAtLatitude = (path.LatitudeRange.Maximum + path.LatitudeRange.Minimum) / 2;
            _lookAtLongitude = (path.LongitudeRange.Maximum + path.LongitudeRange.Minimum) / 2;
            _altitude = path.AltitudeRange.Maximum;
            double latRange = Math.Abs(path.LatitudeRange.Delta);
            double lonRange = Math.Abs(path.LongitudeRange.Delta);
            double greaterVal = latRange > lonRange ? latRange : lonRange;
            // The range grows with the larger angular side of the box. For a 2° by 0.5° box, 2° is
            // 0.0349 rad, so range = π·0.0349·R ≈ 0.1097·R, plus the peak altitude. Math.Abs keeps
            // it positive whatever sign Delta has.
            _range = Math.PI * Earth.MeanEquatorialRadiusJgm3 * MConv.DegsToRads(greaterVal) + path.AltitudeRange.Maximum;
            _lookAtRequested = true;
            _updateInGeNeeded = true;
        }

        protected override void RawLoadIntoGoogleEarth()
        {
            base.RawLoadIntoGoogleEarth();

            _gePlugin = GeMap.GePlugin;
            // The camera and look-at objects are created once per load and reused on every update,
            // with the camera set as the initial view.
            _kmlCamera = _gePlugin.createCamera("MainCamera");
            _kmlLookAt = _gePlugin.createLookAt("LookAt");
            _gePlugin.getView().setAbstractView(_kmlCamera);

            // Makes the first tick push whatever Location, Orientation or look-at was stored
            // before loading.
            _updateInGeNeeded = true;
        }

        private void UpdateInGoogleEarthFollowModel(object sender, EventArgs e)
        {
            // Look-at at the model with heading 90, tilt 20 and range 300. The view is applied
            // through the view object returned by the page script.
            _kmlLookAt.set(_referenceModel.Location.Lla.X,
                           _referenceModel.Location.Lla.Y,
                           _referenceModel.Location.Lla.Z,
                           _gePlugin.ALTITUDE_ABSOLUTE,
                           90, 20, 300);
            _geView.setAbstractView(_kmlLookAt);
        }

        private void UpdateInGoogleEarthStationaryCamera()
        {
            // A pending look-at wins over the camera and is applied with heading 0 and tilt 0,
            // which looks straight down from _range away.
            if (_lookAtRequested)
            {
                _kmlLookAt.set(_lookAtLatitude, _lookAtLongitude, _altitude, _gePlugin.ALTITUDE_ABSOLUTE, 0, 0, _range);
                _gePlugin.getView().setAbstractView(_kmlLookAt);
                _updateInGeNeeded = false;
                return;
            }
            if (Orientation != null)
            {
                _kmlCamera.setHeading(Orientation.AsYpr.YawInDegs);
                // KML tilt 0 looks straight down, so pitch 0 becomes tilt 90 (horizon) and pitch
                // -90 becomes tilt 0.
                _kmlCamera.setTilt(Orientation.AsYpr.PitchInDegs + 90);
                // Roll is negated to match the plugin's roll direction.
                _kmlCamera.setRoll(-Orientation.AsYpr.RollInDegs);
            }
            // A null Location or Orientation leaves that part of the KML camera as it was last
            // set.
            if (Location != null)
            {
                _kmlCamera.setLatitude(Location.Lla.X);
                _kmlCamera.setLongitude(Location.Lla.Y);
                _kmlCamera.setAltitude(Location.Lla.Z);
            }
            _gePlugin.getView().setAbstractView(_kmlCamera);

            _updateInGeNeeded = false;
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

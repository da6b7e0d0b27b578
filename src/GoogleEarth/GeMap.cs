using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TorteDex.ComponentModel;

namespace TorteDex.Gis.GoogleEarth
{
    public partial class GeMap : IMap, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Element list, layer map and timer are all touched only from the UI thread; the forms
        /// timer ticks there.
        /// </summary>
        private readonly EnhancedObservableCollection<IModel> _models = new EnhancedObservableCollection<IModel>(true, false);
        private readonly EnhancedObservableCollection<Actor> _actors = new EnhancedObservableCollection<Actor>(true, false);
        private string _name = "Map";
        private readonly List<IGeElement> _geElements = new List<IGeElement>();
        private readonly Dictionary<Layer, string> _mapLayerToGeLayer = new Dictionary<Layer, string>(); 
        private readonly Timer _updateTimer = new Timer();

        // A browser window will contain all of the objects displayed in the map,
        // any javascript functions to call related to the map, and any callbacks
        // from the Javascript code in the map to this class. There is a custom
        // class that lets you make asynchronous calls into the Javascript contained
        // in the web browser, which will are used for loading Kml models and returning
        // a reference for further control.
        private GeMapUiView _uiView;
        private GeCamera _mainCamera;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public Control UiView
        {
            get { return _uiView; }
        }

        public IObservableCollection<IModel> Models
        {
            get { return _models; }
        }

        public IObservableCollection<Actor> Actors
        {
            get { return _actors; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                BeforePropertyChangedName( value );
                _name = value;
                OnPropertyChanged( "Name" );
            }
        }

        public ICamera MainCamera
        {
            get { return _mainCamera; }
            set
            {
                // Only a GeCamera can talk to the plugin, so any other ICamera is rejected.
                GeCamera geCamera = value as GeCamera;
                if (geCamera == null)
                {
                    throw new ArgumentException("Require a GeCamera.");
                }

                // Throws until GoogleEarthLoadedCallback has run, because loading the camera calls
                // into the plugin.
                EnsureGoogleEarthIsFullyLoaded();
                // The camera it replaces, or the same one again, is no longer updated on each tick.
                _geElements.Remove(_mainCamera);
                _mainCamera = geCamera;
                // The UI view is both the map access and the control used for Invoke.
                _mainCamera.LoadIntoGoogleEarth(_uiView, _uiView);
                _geElements.Add(_mainCamera);
                OnPropertyChanged("MainCamera");
            }
        }

        public bool IsMapLoaded { get; private set; }

        public GeMap()
        {
            _updateTimer.Tick += UpdateTimerTick;
            // 50 ms, which is about 20 updates per second.
            _updateTimer.Interval = 50;
            _uiView = new GeMapUiView(GoogleEarthLoadedCallback);
        }

        protected virtual void BeforePropertyChangedName(string value)
        {
        }

        public void AddModel(IModel model)
        {
            _uiView.AddModel(model);
            _models.Add(model);
            _geElements.Add((IGeElement)model);
        }

        public void AddPath(IPath path)
        {
            _uiView.AddPath(path);
        }

        public void AddActor(Actor newActor)
        {
            _actors.Add(newActor);
        }

        public void RemoveActor(Actor actorToRemove)
        {
            _actors.Remove(actorToRemove);
        }

        public void LoadPath(string kmlPath)
        {
            _uiView.LoadPath(kmlPath);
        }

        public void LoadLookAt(string kmlLookAt)
        {
            _uiView.LoadLookAt(kmlLookAt);
        }

        public object LoadModel(string modelUrl)
        {
            return _uiView.LoadModel(modelUrl);
        }

        public void UpdateModelLocation(object modelObject, double latitude, double longitude, double altitude)
        {
            _uiView.UpdateModelLocation(modelObject, latitude, longitude, altitude);
        }

        public Layer[] GetSupportedLayers()
        {
            return _mapLayerToGeLayer.Keys.ToArray();
        }

        public bool IsLayerVisible( Layer layer )
        {
            // Throws KeyNotFoundException for layers not from GetSupportedLayers, and a null
            // reference before the plugin loads.
            return _uiView.GePlugin.getLayerRoot().getLayerById(_mapLayerToGeLayer[layer]).getVisibility() == 1;
        }

        public void ToggleLayerVisibility( Layer layer, bool isVisible )
        {
            _uiView.GePlugin.getLayerRoot().getLayerById(_mapLayerToGeLayer[layer]).setVisibility(isVisible ? 1 : 0);
        }

        /// <summary>
        /// This function is called when Google Earth has fully loaded and is ready to be
        /// accessed from this code. Google Earth is created on the main GUI thread, and it's
        /// not safe to access it from the timer thread this class uses, so this function also
        /// starts the timer thread after everything else loads.
        /// </summary>
        private void GoogleEarthLoadedCallback()
        {
            // Setup the options for what shows in Google Earth.
            _uiView.GePlugin.getOptions().setAtmosphereVisibility(1);
            _uiView.GePlugin.getOptions().setOceanWaterVisibility_(1);
            _uiView.GePlugin.getOptions().setScaleLegendVisibility(1);
            _uiView.GePlugin.getNavigationControl().setStreetViewEnabled(1);
            _uiView.GePlugin.getNavigationControl().setVisibility(_uiView.GePlugin.VISIBILITY_AUTO);

            // Build up a layer collection that can be showed by the user.
            _mapLayerToGeLayer.Add(new Layer("Roads"), _uiView.GePlugin.LAYER_ROADS);
            _uiView.GePlugin.getLayerRoot().enableLayerById(_uiView.GePlugin.LAYER_ROADS, 1);

            _mapLayerToGeLayer.Add(new Layer("Buildings"), _uiView.GePlugin.LAYER_BUILDINGS);
            _uiView.GePlugin.getLayerRoot().enableLayerById(_uiView.GePlugin.LAYER_BUILDINGS, 1);

            _mapLayerToGeLayer.Add(new Layer("Terrain"), _uiView.GePlugin.LAYER_TERRAIN);
            _uiView.GePlugin.getLayerRoot().enableLayerById(_uiView.GePlugin.LAYER_TERRAIN, 1);

            _mapLayerToGeLayer.Add(new Layer("Trees"), _uiView.GePlugin.LAYER_TREES);
            _uiView.GePlugin.getLayerRoot().enableLayerById(_uiView.GePlugin.LAYER_TREES, 1);

            // Started last so ticks never reach elements before the plugin is set up.
            _updateTimer.Start();
            IsMapLoaded = true;
        }


        /// <summary>
        /// This function is called by the timer event, which fires about 20 times per
        /// second, and updates the Google Earth items in our internal list.
        /// </summary>
        private void UpdateTimerTick(object sender, EventArgs e)
        {
            foreach (IGeElement element in _geElements)
            {
                element.UpdateInGoogleEarth();
            }
        }

        /// <summary>
        /// Checks to make sure Google Earth is ready to be accessed from this class.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// Thrown if Google Earth hasn't fully initialized.
        /// </exception>
        private void EnsureGoogleEarthIsFullyLoaded()
        {
            if (!IsMapLoaded)
                throw new InvalidOperationException("The base map system has not fully loaded yet.");
        }

        private void OnPropertyChanged( string propertyName )
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

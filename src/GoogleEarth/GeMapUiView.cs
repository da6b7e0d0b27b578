using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Threading;
using TorteDex.Maths.Kinematics;
using TorteDex.Maths.LinearAlgebra;
using TorteDex.Maths.Navigation;
using System.Runtime.InteropServices;
using GEPlugin;

namespace TorteDex.Gis.GoogleEarth
{
    /// <summary>
    /// To access COM hosted libraries with C#, any items accessed from
    /// the web browser have to be able to be accessed from the COM. This
    /// attribute lets the web browser call this class, allowing the
    /// Javascript sections to call the C# code.
    /// </summary>
    [ComVisible(true)]
    public partial class GeMapUiView : UserControl
    {
        /// <summary>
        /// Turns the script's asynchronous model-loaded callback into a blocking return value for
        /// LoadModel.
        /// </summary>
        private readonly AutoResetEvent _waitForScriptToFinish = new AutoResetEvent(false);
        private object _scriptAsyncReturnObjectId;
        private readonly Action _googleEarthLoadedCallback;
        private readonly List<IGeElement> _geElements = new List<IGeElement>();

        public GEPlugin.IGEPlugin GePlugin { get; private set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Indicates if the JavaScript to enable the Google Earth plugin has successfully
        /// loaded, and the plugin is ready to be accessed from this code.
        /// </summary>
        public bool IsMapLoaded { get; private set; }

        public GeMapUiView(Action googleEarthLoadedCallback = null)
        {
            _googleEarthLoadedCallback = googleEarthLoadedCallback;
            InitializeComponent();
        }

        public void AddModel(IModel model)
        {
            GeModel geModel = model as GeModel;
            if (geModel == null)
            {
                throw new ArgumentException("Can only process objects of type GeModel.");
            }

            // Load this model into the base Google Earth.
            geModel.LoadIntoGoogleEarth(this, this);
            // Only models are tracked here; paths are loaded but not kept.
            _geElements.Add(geModel);
        }

        public void AddPath(IPath path)
        {
            GeBaseElement geElement = path as GeBaseElement;
            if (geElement == null)
            {
                throw new ArgumentException("Can only process objects of type GePath.");
            }

            // Load this model into the base Google Earth.
            geElement.LoadIntoGoogleEarth(this, this);
        }

        /// <summary>
        /// Parses the path KML and appends it to the plug-in's features.
        /// </summary>
        public void LoadPath(string kml)
        {
            GePlugin.getFeatures().appendChild(GePlugin.parseKml(kml));
        }

        /// <summary>
        /// Parses the KML and makes its document's LookAt the plug-in's view.
        /// </summary>
        public void LoadLookAt(string kml)
        {
            KmlDocumentCoClass document = (KmlDocumentCoClass)GePlugin.parseKml(kml);
            GePlugin.getView().setAbstractView(document.getAbstractView());
        }

        public GEViewCoClass GetGeView()
        {
            return _webBrowser.Document.InvokeScript("getGoogleEarthView") as GEViewCoClass;
        }

        public void UpdateModelLocation(object modelObject, double latitude, double longitude, double altitude)
        {
            _webBrowser.Document.InvokeScript("updateModelLocation", new object[] { modelObject, latitude, longitude, altitude });
        }

        public object LoadModel(string modelUrl)
        {
            // Blocks until the script calls GeKmlModelLoaded, pumping messages meanwhile so that
            // call can reach this same thread.
            return InvokeAndWaitForScript("loadModel", new object[] { modelUrl }) as GEPlugin.KmlModelCoClass;
        }

        public void SetModelLocationAndAttitude(object kmlModel, Location location, Attitude orientation)
        {
            SetModelLocation(kmlModel, location);
            SetModelAttitude(kmlModel, orientation);
        }

        public void SetModelLocation(object kmlModel, Location location)
        {
            KmlModelCoClass model = kmlModel as KmlModelCoClass;
            // Lla is laid out as X for latitude, Y for longitude and Z for altitude.
            model.getLocation().setLatLngAlt(location.Lla.X, location.Lla.Y, location.Lla.Z);
        }

        public void SetModelAttitude(object kmlModel, Attitude attitude)
        {
            KmlModelCoClass model = kmlModel as KmlModelCoClass;
            model.getOrientation().set(attitude.AsYpr.YawInDegs, attitude.AsYpr.PitchInDegs, attitude.AsYpr.RollInDegs);
        }

        /// <summary>
        /// After this control has loaded, load in the HTML and Javascript to 
        /// use the Google Earth plugin.
        /// </summary>
        private void GeMapLoad(object sender, EventArgs e)
        {
            // Must be set before the page loads, so the page's script can call GeInitialized and
            // the other public callbacks.
            _webBrowser.ObjectForScripting = this;
            var assembly = Assembly.GetExecutingAssembly();
            using (var streamReader = new StreamReader(
                assembly.GetManifestResourceStream(
                    "TorteDex.Gis.GoogleEarth.GePage.htm")))
            {
                // The page comes from an embedded resource; renaming the file or namespace breaks this
                // lookup.
                _webBrowser.DocumentText = streamReader.ReadToEnd();
            }
        }

        /// <summary>
        /// Callback when the mouse goes down over the Google Earth view.
        /// </summary>
        public void GeMouseDown()
        {
        }

        /// <summary>
        /// Callback when the mouse comes up over the Google Earth view.
        /// </summary>
        public void GeMouseUp()
        {
        }

        /// <summary>
        /// Callback called by the Javascript code to let us know that the
        /// Google Earth plugin is running and ready to be accessed.
        /// </summary>
        /// <param name="gePluginInstance">
        /// A reference to the Google Earth plugin, to call functions on.
        /// </param>
        public void GeInitialized(Object gePluginInstance)
        {
            // The callback runs synchronously from script, so the owner's setup finishes before
            // control returns to the page.
            GePlugin = (GEPlugin.IGEPlugin)gePluginInstance;
            IsMapLoaded = true;
            if (_googleEarthLoadedCallback != null)
            {
                _googleEarthLoadedCallback();
            }
        }

        // Async calling support
        public void GeKmlModelLoaded(Object objectId)
        {
            _scriptAsyncReturnObjectId = objectId;
            _waitForScriptToFinish.Set();
        }

        private object InvokeAndWaitForScript(string function, object[] objects)
        {
            // Reset before invoking so an earlier Set cannot release this wait early.
            _waitForScriptToFinish.Reset();
            InvokeScript(function, objects);
            while (!_waitForScriptToFinish.WaitOne(10))
            {
                Application.DoEvents();
            }
            return _scriptAsyncReturnObjectId;
        }

        private void InvokeScript(string function, object[] objects)
        {
            try
            {
                _webBrowser.Document.InvokeScript(function, objects);
            }
            catch (Exception)
            {
                // Bad things happen if you call Javascript code and the
                // browser object has been disposed of.  For example if you
                // close the window while this code is stepping through
                // loading a long list of objects, but not finishing, bad
                // things happen.
                throw new AbandonedMutexException();
            }
        }

        private void SyncMainCameraOrientation()
        {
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

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

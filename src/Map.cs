using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using TorteDex.ComponentModel;

namespace TorteDex.Gis
{
    /// <summary>
    /// The intentions for this class is for general purpose across all map types
    /// e.g. Google, Bing, Mapquest (osm) that all support similar features which can be translated to other map views.
    /// </summary>
    public interface IMap : INotifyPropertyChanged
    {
        /// <summary>
        /// The owner UI control instance for the map.
        /// </summary>
        Control UiView { get; }

        /// <summary>
        /// A collection of models that are already rendered into the UI view via a map
        /// plugin object or could be a javascript invocation.
        /// </summary>
        IObservableCollection<IModel> Models { get; }

        /// <summary>
        /// The camera object that can be manipulated to move the camera around for
        /// a first person view perspective. It could be parented to a Model.
        /// </summary>
        ICamera MainCamera { get; set; }

        /// <summary>
        /// Preferred name for this map instance by the user.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// A collection of actors within the map. Actors have models, paths etc. and can move. 
        /// </summary>
        IObservableCollection<Actor> Actors { get; }

        /// <summary>
        /// Determines if map is initialized and loaded.
        /// </summary>
        bool IsMapLoaded { get; }

        /// <summary>
        /// Adds a model to the map.
        /// </summary>
        void AddModel(IModel model);

        /// <summary>
        /// Adds a path object to the map.
        /// </summary>
        void AddPath(IPath path);

        /// <summary>
        /// Adds an actor to this map.
        /// </summary>
        void AddActor(Actor newActor);

        /// <summary>
        /// Removes the actor from this map.
        /// </summary>
        /// <param name="actorToRemove">The actor to remove.</param>
        void RemoveActor(Actor actorToRemove);

        /// <summary>
        /// A collection of supported layers for this map.
        /// </summary>
        Layer[] GetSupportedLayers();

        /// <summary>
        /// Determines if the specified layer is visible.
        /// </summary>
        bool IsLayerVisible(Layer layer);

        /// <summary>
        /// Toggles the visibility of the specified layer.
        /// </summary>
        void ToggleLayerVisibility(Layer layer, bool isVisible);

        /// <summary>
        /// Loads a GIS format path file (.KML) into the map.
        /// </summary>
        void LoadPath(string kmlPath);

        /// <summary>
        /// Loads a GIS format LookAt file (.KML) into the map. LookAt is the initial view point.
        /// </summary>
        void LoadLookAt(string kmlLookAt);

        /// <summary>
        /// Loads a GIS format model file (.KML) into the map. Does not currently work with Google Maps.
        /// </summary>
        object LoadModel(string modelUrl);

        /// <summary>
        /// Updates a model in Google Earth.
        /// This mainly is simple rendering of the model icons.
        /// </summary>
        /// <param name="modelObject">The model 3d object.</param>
        /// <param name="latitude">Latitude (deg).</param>
        /// <param name="longitude">Longitude (deg).</param>
        /// <param name="altitude">Altitude (m).</param>
        void UpdateModelLocation(object modelObject, double latitude, double longitude, double altitude);
    }

    /// <summary>
    /// The camera interface.
    /// </summary>
    public interface ICamera : INotifyPropertyChanged
    {
        /// <summary>
        /// The display name of this camera.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// The location of the camera.
        /// </summary>
        Maths.Navigation.Location Location { get; set; }

        /// <summary>
        /// The orientation of the camera.
        /// </summary>
        Maths.Kinematics.Attitude Orientation { get; set; }
    }

    /// <summary>
    /// A model object that can be rendered into the map or onto the map.
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// Location state of the model.
        /// </summary>
        Maths.Navigation.Location Location { get; set; }

        /// <summary>
        /// The attitude (orientation) state of the model.
        /// </summary>
        Maths.Kinematics.Attitude Attitude { get; set; }
    }

    /// <summary>
    /// A path object that can be rendered into the map or onto the map.
    /// </summary>
    public interface IPath
    {
        /// <summary>
        /// The latitude range.
        /// </summary>
        Maths.Range LatitudeRange { get;  }

        /// <summary>
        /// The longitude range.
        /// </summary>
        Maths.Range LongitudeRange { get; }

        /// <summary>
        /// The altitude range.
        /// </summary>
        Maths.Range AltitudeRange { get; }
    }
}

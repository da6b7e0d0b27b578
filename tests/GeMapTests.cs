/*
 * Checks GeMap against the plug-in: its four layers and their visibility, the actor list's
 * uniqueness and null check, adding a model, loading path and look-at KML, and when MainCamera is
 * refused. Every test except the uninitialized-map case builds its map with TestMap.Create, which
 * initializes the map with the plug-in.
 */
using System;
using System.IO;
using System.Linq;
using GEPlugin;
using TorteDex.Gis.GoogleEarth;
using TorteDex.Maths.Navigation;
using Xunit;

namespace TorteDex.Gis.Tests
{
    public class GeMapTests
    {
        private readonly GEPluginCoClass _plugin = new GEPluginCoClass();

        [Fact]
        public void Layers_AreTheFourGeLayersShownAndOneCanBeHidden()
        {
            GeMap map = TestMap.Create(_plugin);
            Layer[] layers = map.GetSupportedLayers();

            Assert.Equal(new[] { "Roads", "Buildings", "Terrain", "Trees" }, layers.Select(l => l.Name));
            // Every layer starts visible on a fresh map.
            Assert.All(layers, l => Assert.True(map.IsLayerVisible(l)));
            map.ToggleLayerVisibility(layers[1], false);
            Assert.False(map.IsLayerVisible(layers[1]));
            // Hiding a layer writes visibility 0 to the plug-in layer with the LAYER_BUILDINGS id
            // and leaves Roads visible.
            Assert.Equal(0, _plugin.getLayerRoot().getLayerById(_plugin.LAYER_BUILDINGS).getVisibility());
            Assert.True(map.IsLayerVisible(layers[0]));
        }

        [Fact]
        public void Actors_AreAddedOnceAndRemovedAndNullIsRefused()
        {
            GeMap map = TestMap.Create(_plugin);
            Actor actor = new Actor { Location = Location.CreateFromLla(1, 2, 3) };

            map.AddActor(actor);
            map.AddActor(actor);
            // Adding the same actor a second time is ignored, so the list holds it once.
            Assert.Equal(new[] { actor }, map.Actors);
            Assert.Throws<ArgumentNullException>(() => map.AddActor(null));
            map.RemoveActor(actor);
            Assert.Empty(map.Actors);
        }

        [Fact]
        public void AddModel_PutsTheModelIntoModels()
        {
            GeMap map = TestMap.Create(_plugin);
            GeModel model = new GeModel();

            map.AddModel(model);

            Assert.Equal(new IModel[] { model }, map.Models);
            Assert.True(model.IsLoadedIntoGoogleEarth);
        }

        [Fact]
        public void LoadPathAndLoadLookAt_ReachThePlugin()
        {
            GeMap map = TestMap.Create(_plugin);
            MemoryStream stream = new MemoryStream();
            KmlGenerator.GenerateLookAt(48.85, 2.35, 35, 1500, stream);
            // The stream is rewound so that ReadToEnd reads the whole generated document.
            stream.Seek(0, SeekOrigin.Begin);
            string path = "<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document><name>P</name></Document></kml>";

            map.LoadPath(path);
            map.LoadLookAt(new StreamReader(stream).ReadToEnd());

            // LoadPath appends exactly one document holding the KML text unchanged; LoadLookAt
            // appends nothing.
            Assert.Equal(path, ((KmlDocumentCoClass)_plugin.getFeatures().Children.Single()).Kml);
            KmlLookAtCoClass view = Assert.IsType<KmlLookAtCoClass>(_plugin.getView().getAbstractView());
            // The values come back through the plug-in's parsing of the generated LookAt.
            Assert.Equal(new[] { 48.85, 2.35, 35, 1500 }, new[] { view.Latitude, view.Longitude, view.Altitude, view.Range });
        }

        [Fact]
        public void MainCamera_IsRefusedBeforeTheMapIsLoadedAndWhenNotAGeCamera()
        {
            // A map without GeInitialized refuses any camera, and an initialized map refuses any
            // ICamera that is not a GeCamera.
            Assert.Throws<InvalidOperationException>(() => new GeMap().MainCamera = new GeCamera());
            Assert.Throws<ArgumentException>(() => TestMap.Create(_plugin).MainCamera = new OtherCamera());
        }

        /// <summary>
        /// Implements ICamera only to be a type other than GeCamera; its event ignores handlers.
        /// </summary>
        private class OtherCamera : ICamera
        {
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public string Name { get; set; }
            public Location Location { get; set; }
            public Maths.Kinematics.Attitude Orientation { get; set; }
        }
    }
}

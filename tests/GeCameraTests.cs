/*
 * Checks how a GeCamera set as the map's main camera reaches the plug-in's view. A location and
 * orientation become a KmlCamera, aiming at a path gives a KmlLookAt, and a replaced camera stops
 * driving the view. xUnit builds a new instance for each test, so each test gets a fresh plug-in,
 * map and camera. Each test pumps messages with LetTimerTick before reading the view, because the
 * map pushes changes on its timer rather than when a property is set.
 */
using System;
using System.Linq;
using GEPlugin;
using TorteDex.Gis.GoogleEarth;
using TorteDex.Maths.Kinematics;
using TorteDex.Maths.LinearAlgebra;
using TorteDex.Maths.Navigation;
using Xunit;

namespace TorteDex.Gis.Tests
{
    public class GeCameraTests
    {
        private readonly GEPluginCoClass _plugin = new GEPluginCoClass();
        private readonly GeMap _map;
        private readonly GeCamera _camera = new GeCamera();

        public GeCameraTests()
        {
            _map = TestMap.Create(_plugin);
            _map.MainCamera = _camera;
        }

        [Fact]
        public void Stationary_LocationAndOrientationReachTheView()
        {
            _camera.Location = Location.CreateFromLla(51.5, -0.12, 500);
            _camera.Orientation = Attitude.CreateFromYpr(30, -10, 5);
            TestMap.LetTimerTick();

            KmlCameraCoClass view = Assert.IsType<KmlCameraCoClass>(_plugin.getView().getAbstractView());
            Assert.Equal(new[] { 51.5, -0.12, 500 }, new[] { view.Latitude, view.Longitude, view.Altitude });
            // Yaw 30 passes as heading 30, pitch -10 becomes tilt 80, and roll 5 becomes -5.
            Assert.Equal(new[] { 30.0, 80, -5 }, new[] { view.Heading, view.Tilt, view.Roll });
        }

        [Fact]
        public void LookAtPath_AimsAtThePathUntilALocationIsSet()
        {
            GeLargePath path = new GeLargePath();
            _map.AddPath(path);
            // The 11 points span latitude 10.00 to 10.10, longitude 20.00 to 20.20 and altitude
            // 100 to 110.
            path.LoadIntoGoogleEarth(Enumerable.Range(0, 11).Select(i => new Vector3(10 + i * 0.01, 20 + i * 0.02, 100 + i)), 11, 5);

            _camera.LookAtPath(path);
            TestMap.LetTimerTick();

            KmlLookAtCoClass lookAt = Assert.IsType<KmlLookAtCoClass>(_plugin.getView().getAbstractView());
            Assert.Equal(10.05, lookAt.Latitude, 9);
            Assert.Equal(20.1, lookAt.Longitude, 9);
            Assert.Equal(110, lookAt.Altitude);
            Assert.Equal(_plugin.ALTITUDE_ABSOLUTE, lookAt.AltitudeMode);
            // The look-at sits at the path's centre (10.05, 20.1) and at its top altitude of 110.
            // The range is π times the 0.2° longitude span as an arc on the JGM-3 radius (about
            // 22264 m), plus 110, which comes to about 70054 m.
            Assert.Equal(Math.PI * 6378136.3 * 0.2 * Math.PI / 180 + 110, lookAt.Range, 6);

            _camera.Location = Location.CreateFromLla(1, 2, 3);
            TestMap.LetTimerTick();
            // Setting a Location afterwards makes the camera drive the view again.
            Assert.Equal(1, Assert.IsType<KmlCameraCoClass>(_plugin.getView().getAbstractView()).Latitude);
        }

        [Fact]
        public void MainCamera_ReplacedCameraNoLongerDrivesTheView()
        {
            GeCamera second = new GeCamera();
            _map.MainCamera = second;
            second.Location = Location.CreateFromLla(1, 2, 3);
            TestMap.LetTimerTick();

            _camera.Location = Location.CreateFromLla(4, 5, 6);
            TestMap.LetTimerTick();

            // Latitude stays 1, because the replaced camera's move to 4 no longer reaches the
            // view.
            Assert.Equal(1, Assert.IsType<KmlCameraCoClass>(_plugin.getView().getAbstractView()).Latitude);
        }
    }
}

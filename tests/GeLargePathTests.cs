/*
 * Checks how GeLargePath sends its points to the plug-in. A long list is split over several KML
 * documents whose coordinate lists share their joining point, and the path's ranges include the
 * first point. TestMap.LoadedCoordinates reads the coordinate lines back from the plug-in's
 * features.
 */
using System.Collections.Generic;
using System.Linq;
using GEPlugin;
using TorteDex.Gis.GoogleEarth;
using TorteDex.Maths.LinearAlgebra;
using Xunit;

namespace TorteDex.Gis.Tests
{
    public class GeLargePathTests
    {
        private readonly GEPluginCoClass _plugin = new GEPluginCoClass();
        private readonly GeLargePath _path = new GeLargePath();

        public GeLargePathTests()
        {
            TestMap.Create(_plugin).AddPath(_path);
        }

        [Fact]
        public void Batches_JoinAndTheEndIsDrawn()
        {
            _path.LoadIntoGoogleEarth(Enumerable.Range(0, 2500).Select(i => new Vector3(i, -i, i)), 2500);

            List<string[]> batches = TestMap.LoadedCoordinates(_plugin);
            Assert.Equal(3, batches.Count);
            // The last coordinate of one batch is repeated as the first coordinate of the next, so
            // the drawn line has no gaps.
            Assert.Equal(batches[0].Last(), batches[1].First());
            Assert.Equal(batches[1].Last(), batches[2].First());
            // Point (i, -i, i) is written as longitude, latitude and altitude raised by 30, so
            // point 1900 gives -1900,1900,1930. The last batch steps by 100 points and ends on
            // point 2400.
            Assert.Equal(new[] { "-1900,1900,1930", "-2000,2000,2030", "-2400,2400,2430" },
                new[] { batches[2].First(), batches[2][1], batches[2].Last() });
        }

        [Fact]
        public void Extents_IncludeTheFirstPoint()
        {
            _path.LoadIntoGoogleEarth(new[] { new Vector3(10, 20, 300), new Vector3(1, 2, 3), new Vector3(5, 6, 7) }, 3, 3);

            Assert.Equal(new[] { 10.0, 20, 300 }, new[] { _path.LatitudeRange.Maximum, _path.LongitudeRange.Maximum, _path.AltitudeRange.Maximum });
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { _path.LatitudeRange.Minimum, _path.LongitudeRange.Minimum, _path.AltitudeRange.Minimum });
            // Three points give four coordinate lines in a single document.
            Assert.Equal(4, TestMap.LoadedCoordinates(_plugin).Single().Length);
        }
    }
}

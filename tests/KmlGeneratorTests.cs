/*
 * Checks that KmlGenerator writes KML 2.2: a look-at document with the given position and range,
 * and a path whose coordinates are longitude first, then latitude, then altitude raised by 30.
 * Each test writes into a memory stream, rewinds it and parses it with LINQ to XML.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TorteDex.Gis.GoogleEarth;
using TorteDex.Maths.LinearAlgebra;
using Xunit;

namespace TorteDex.Gis.Tests
{
    public class KmlGeneratorTests
    {
        /// <summary>
        /// Elements are looked up in this namespace, so output in any other namespace makes Element
        /// return null and the Value read throw.
        /// </summary>
        private static readonly XNamespace Kml = "http://www.opengis.net/kml/2.2";

        [Fact]
        public void GenerateLookAt_WritesTheViewPointInADocument()
        {
            MemoryStream stream = new MemoryStream();
            KmlGenerator.GenerateLookAt(51.5, -0.12, 10.5, 2000, stream);
            stream.Seek(0, SeekOrigin.Begin);

            XElement lookAt = XDocument.Load(stream).Root.Element(Kml + "Document").Element(Kml + "LookAt");
            Assert.Equal("51.5", lookAt.Element(Kml + "latitude").Value);
            Assert.Equal("-0.12", lookAt.Element(Kml + "longitude").Value);
            Assert.Equal("10.5", lookAt.Element(Kml + "altitude").Value);
            Assert.Equal("2000", lookAt.Element(Kml + "range").Value);
        }

        [Fact]
        public void GenerateKmlPath_WritesLongitudeLatitudeAndRaisedAltitude()
        {
            MemoryStream stream = new MemoryStream();
            KmlGenerator.GenerateKmlPath(new List<Vector3> { new Vector3(51.5, -0.12, 100), new Vector3(52.25, 1.5, 0) }, stream);
            stream.Seek(0, SeekOrigin.Begin);

            string coordinates = XDocument.Load(stream).Descendants(Kml + "coordinates").Single().Value;
            // Altitude 100 becomes 130 and 0 becomes 30; there is one coordinate per line, split
            // on newlines with empty entries dropped.
            Assert.Equal(new[] { "-0.12,51.5,130", "1.5,52.25,30" }, coordinates.Split(new[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
        }
    }
}

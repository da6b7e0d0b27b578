using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using TorteDex.Maths.LinearAlgebra;

namespace TorteDex.Gis.GoogleEarth
{
    /// <summary>
    /// Used to generate KML files programatically.
    /// </summary>
    public class KmlGenerator
    {
        // The XML namespace for KML files
        private const string KmlXmlNs = "http://www.opengis.net/kml/2.2";

        /// <summary>
        /// Generates a KML file that specifies the initial location to point the 
        /// Google Earth camera at upon loading the file.
        /// </summary>
        /// <param name="latitude">The latitude (degrees).</param>
        /// <param name="longitude">The longitude (degrees).</param>
        /// <param name="altitude">The altitude (MSL meters).</param>
        /// <param name="range">The distance from target (meters).</param>
        /// <param name="outputStream">The output stream where the KML is saved.</param>
        public static void GenerateLookAt(double latitude, double longitude, double altitude, double range, Stream outputStream)
        {
            XmlWriter writer = XmlWriter.Create(outputStream);

            writer.WriteStartElement("kml", KmlXmlNs);
            // Declares the KML namespace as the default so child elements are written without a
            // prefix.
            writer.WriteAttributeString("xmlns", KmlXmlNs);
            writer.WriteStartElement("Document");

            // Google Earth reads the first LookAt in the Document as the starting camera view.
            writer.WriteStartElement("LookAt");
            writer.WriteStartElement("longitude");
            // WriteValue writes doubles in invariant XML form, independent of the current culture.
            writer.WriteValue(longitude);
            writer.WriteEndElement();
            writer.WriteStartElement("latitude");
            writer.WriteValue(latitude);
            writer.WriteEndElement();
            writer.WriteStartElement("altitude");
            writer.WriteValue(altitude);
            writer.WriteEndElement();
            writer.WriteStartElement("range");
            writer.WriteValue(range);
            writer.WriteEndElement();
            writer.WriteEndElement();
            
            writer.WriteEndElement();
            writer.WriteEndElement();

            // The writer is flushed but not closed, so the caller keeps ownership of the stream
            // and must close it.
            writer.Flush();
        }

        /// <summary>
        /// Generates a KML file that outlines a path of locations that can be loaded into Google Earth.
        /// </summary>
        /// <param name="locationPoints">The location points in decimal degrees.</param>
        /// <param name="outputStream">The output stream where the path KML file is written to.</param>
        public static void GenerateKmlPath(IEnumerable<Vector3> locationPoints, Stream outputStream)
        {
            XmlWriter writer = XmlWriter.Create(outputStream);

            writer.WriteStartElement("kml", KmlXmlNs);
            writer.WriteAttributeString("xmlns", KmlXmlNs);
            writer.WriteStartElement("Document");
            writer.WriteStartElement("name");
            writer.WriteValue("KmlFile");
            writer.WriteEndElement();

            writer.WriteStartElement("Style");
            writer.WriteAttributeString("id", "transPurpleLineGreenPoly");
            {
                writer.WriteStartElement("LineStyle");
                writer.WriteStartElement("color");
                // KML colours are aabbggrr hex, so 7f gives half transparency and ff00ff is
                // purple.
                writer.WriteValue("7fff00ff");
                writer.WriteEndElement();
                writer.WriteStartElement("width");
                writer.WriteValue("4");
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteStartElement("PolyStyle");
                writer.WriteStartElement("color");
                // Half-transparent green fill, used only if the geometry encloses an area.
                writer.WriteValue("7f00ff00");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Placemark");
            {
                writer.WriteStartElement("name");
                writer.WriteValue("Absolute");
                writer.WriteEndElement();
                writer.WriteStartElement("visibility");
                writer.WriteValue("1");
                writer.WriteEndElement();
                writer.WriteStartElement("description");
                writer.WriteValue("Transparent purple line");
                writer.WriteEndElement();
                writer.WriteStartElement("styleUrl");
                // Must match the Style id above, with a leading '#' for a reference within the
                // same document.
                writer.WriteValue("#transPurpleLineGreenPoly");
                writer.WriteEndElement();
                writer.WriteStartElement("LineString");
                {
                    // Tessellation lets the line follow the curvature of the earth between distant
                    // points.
                    writer.WriteStartElement("tessellate");
                    writer.WriteValue("1");
                    writer.WriteEndElement();
                    writer.WriteStartElement("altitudeMode");
                    // Altitudes are taken as metres above sea level, not relative to the ground.
                    writer.WriteValue("absolute");
                    writer.WriteEndElement();
                    writer.WriteStartElement("coordinates");
                    // Each coordinate tuple sits on its own line; WriteRaw bypasses escaping, so
                    // only the formatted numbers may go here.
                    writer.WriteRaw("\n");
                    // An empty sequence still yields a valid document with an empty coordinates
                    // element.
                    foreach (var vector3 in locationPoints)
                    {
                        // KML expects each coordinate as longitude,latitude,altitude, so Y
                        // (longitude) comes before X (latitude); the invariant culture keeps the
                        // decimal point a dot. Altitude is raised 30 m, e.g. Z = 100 is written as
                        // 130.
                        writer.WriteRaw(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}\n",
                            vector3.Y,
                            vector3.X,
                            vector3.Z + 30));
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
            writer.WriteEndElement();

            // Flushing without disposing leaves the stream open and positioned after the document.
            writer.Flush();          
        }
    }
}

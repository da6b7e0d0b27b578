using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using GEPlugin;
using TorteDex.Gis.GoogleEarth;

namespace TorteDex.Gis.Tests
{
    /// <summary>
    /// A GeMap joined as a program joins it: its view given a handle, and GeInitialized handed the
    /// stand-in plug-in as the page would.
    /// </summary>
    static class TestMap
    {
        public static GeMap Create(GEPluginCoClass plugin)
        {
            GeMap map = new GeMap();
            map.UiView.CreateControl();
            ((GeMapUiView)map.UiView).GeInitialized(plugin);
            return map;
        }

        /// <summary>
        /// Pumps messages long enough for the map's 50 ms update timer to tick.
        /// </summary>
        public static void LetTimerTick()
        {
            DateTime until = DateTime.Now.AddMilliseconds(300);
            while (DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// The coordinate lines of each KML document appended to the plug-in's features.
        /// </summary>
        public static List<string[]> LoadedCoordinates(GEPluginCoClass plugin)
        {
            return plugin.getFeatures().Children.Cast<KmlDocumentCoClass>()
                .Select(d => XDocument.Parse(d.Kml).Descendants().Single(e => e.Name.LocalName == "coordinates").Value)
                .Select(c => c.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                .ToList();
        }
    }
}

/*
 * Hosts a GeMap's view in a form and, once the form is shown, initializes the map with a GEPlugin
 * object and then drives it. It sets a main camera with a location and orientation, hides one
 * layer, loads a 300-point path for the camera to aim at, and adds one actor. A 300 ms timer then
 * lets the map's updates reach the plug-in. After that it prints the view, loads a generated
 * LookAt, and prints the view again along with the layers, the actor count and each loaded KML
 * document. Finally it closes the form, which ends Application.Run.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GEPlugin;
using TorteDex.Gis;
using TorteDex.Gis.GoogleEarth;
using TorteDex.Maths.Kinematics;
using TorteDex.Maths.LinearAlgebra;
using TorteDex.Maths.Navigation;

namespace TorteDex.Gis.Example
{
    /// <summary>
    /// Shows a GeMap on a form and drives it. The page's script can't run here, so once the form
    /// is shown this program hands GeInitialized the stand-in plug-in from stubs/, as the page would.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            GeMap map = new GeMap();
            Form form = new Form { Text = "TorteDex.Gis example", Width = 640, Height = 480 };
            map.UiView.Dock = DockStyle.Fill;
            form.Controls.Add(map.UiView);
            GEPluginCoClass plugin = new GEPluginCoClass();
            form.Shown += (sender, e) => Run(map, plugin, form);
            Application.Run(form);
        }

        static void Run(GeMap map, GEPluginCoClass plugin, Form form)
        {
            ((GeMapUiView)map.UiView).GeInitialized(plugin);

            GeCamera camera = new GeCamera { Name = "Main" };
            // MainCamera is set only after GeInitialized, because an uninitialized map throws
            // InvalidOperationException for it, as GeMapTests shows.
            map.MainCamera = camera;
            camera.Location = Location.CreateFromLla(51.5, -0.12, 500);
            // Going by GeCameraTests, yaw 45 reaches the plug-in as heading 45 and pitch -10 as
            // tilt 80.
            camera.Orientation = Attitude.CreateFromYpr(45, -10, 0);

            Layer[] layers = map.GetSupportedLayers();
            // In the order Roads, Buildings, Terrain, Trees, index 3 is Trees, so Print reports
            // Trees as hidden.
            map.ToggleLayerVisibility(layers[3], false);

            GeLargePath path = new GeLargePath();
            map.AddPath(path);
            // Point i runs from 0 to 299, so latitude goes from 51.5 to 51.5299, longitude from
            // -0.12 to -0.0602 and altitude from 100 to 399; the second argument equals the point
            // count.
            path.LoadIntoGoogleEarth(Enumerable.Range(0, 300).Select(i => new Vector3(51.5 + i * 0.0001, -0.12 + i * 0.0002, 100 + i)), 300, 10);
            // Location was set first, so the view aims at the path; setting Location again
            // afterwards would switch the view back to the camera, as GeCameraTests shows.
            camera.LookAtPath(path);

            map.AddActor(new Actor { Location = Location.CreateFromLla(51.501, -0.121, 10), Orientation = Attitude.NoRotation });

            // This Windows Forms timer ticks on the UI thread, and 300 ms gives the map's update
            // timer time to reach the plug-in before the view is read.
            Timer done = new Timer { Interval = 300 };
            done.Tick += (sender, e) =>
            {
                // The timer is stopped first so the handler runs only once.
                done.Stop();
                PrintView("Camera looking at the path", plugin);
                MemoryStream lookAt = new MemoryStream();
                KmlGenerator.GenerateLookAt(51.5007, -0.1246, 0, 2000, lookAt);
                // The stream is rewound here, or ReadToEnd would return nothing.
                lookAt.Seek(0, SeekOrigin.Begin);
                map.LoadLookAt(new StreamReader(lookAt).ReadToEnd());
                PrintView("After LoadLookAt", plugin);
                Print(map, plugin);
                form.Close();
            };
            done.Start();
        }

        static void PrintView(string title, GEPluginCoClass plugin)
        {
            // This throws InvalidCastException whenever the view holds a KmlCameraCoClass rather
            // than a look-at.
            KmlLookAtCoClass view = (KmlLookAtCoClass)plugin.getView().getAbstractView();
            Console.WriteLine("{0}: look-at latitude {1}, longitude {2}, altitude {3}, range {4:F1} m",
                title, view.Latitude, view.Longitude, view.Altitude, view.Range);
        }

        static void Print(GeMap map, GEPluginCoClass plugin)
        {
            foreach (Layer layer in map.GetSupportedLayers())
            {
                Console.WriteLine("Layer {0}: {1}", layer.Name, map.IsLayerVisible(layer) ? "visible" : "hidden");
            }
            Console.WriteLine("Actors: {0}", map.Actors.Count);
            foreach (KmlDocumentCoClass document in plugin.getFeatures().Children)
            {
                Console.WriteLine("KML document loaded:");
                Console.WriteLine(document.Kml);
            }
        }
    }
}

using System.Windows.Forms;
using Maths = TorteDex.Maths;

namespace TorteDex.Gis.GoogleEarth
{
    /// <summary>
    /// Describes a Google Earth plugin element, can be anything from marker to shape.
    /// </summary>
    internal interface IGeElement
    {
        /// <summary>
        /// Determines if this element is already loaded into this Google Earth instance.
        /// </summary>
        bool IsLoadedIntoGoogleEarth { get; }

        /// <summary>
        /// Loads the target plugin using a KML3DObjectPath and UnitType.
        /// Assumptions: IsLoadedIntoGoogleEarth = false.
        /// </summary>
        void LoadIntoGoogleEarth(GeMapUiView geMap, Control invokableControl);

        /// <summary>
        /// Unloads the currently loaded model into the statelight object.
        /// Assumptions: IsLoadedIntoGoogleEarth = true.
        /// </summary>
        void UnloadFromGoogleEarth();

        /// <summary>
        /// Updates the 3d icon model in the GePlugin instance.
        /// Assumptions: IsLoadedIntoGoogleEarth = true.
        /// </summary>
        void UpdateInGoogleEarth();
    }
}

using System.Windows.Forms;

namespace TorteDex.Gis.GoogleEarth
{
    /// <summary>
    /// Base for anything placed in the Google Earth view. Subclasses override the Raw hooks; the
    /// public load and unload methods own the fields and the loaded flag.
    /// </summary>
    public class GeBaseElement : IGeElement
    {
        public bool IsLoadedIntoGoogleEarth { get; private set; }

        /// <summary>
        /// We need to invoke anything that operates on the web browser to make
        /// sure it's dealt with on the main UI thread, which is the thread it was
        /// created on. A timer thread is used to constantly update the camera
        /// settings, so we need to invoke things back onto the main UI thread.
        /// This object is the Control that we can use to do this invoking.
        /// </summary>
        protected Control InvokableControl;

        /// <summary>
        /// To make sure none of the Google Earth plugin objects are referenced
        /// when the GeMap objects are garbage collected, we'll store an object
        /// that can access the GE objects (a web browser) and dispose of this
        /// properly when we're done.
        /// </summary>
        protected GeMapUiView GeMap;

        public void LoadIntoGoogleEarth(GeMapUiView geMap, Control invokableControl)
        {
            // Fields are set before the raw hook runs because subclasses use GeMap and
            // InvokableControl inside it.
            GeMap = geMap;
            InvokableControl = invokableControl;
            RawLoadIntoGoogleEarth();
            IsLoadedIntoGoogleEarth = true;
        }

        public void UnloadFromGoogleEarth()
        {
            // Cleared first so the flag is already false while the raw unload runs; the fields are
            // nulled only afterwards.
            IsLoadedIntoGoogleEarth = false;
            RawUnloadFromGoogleEarth();
            GeMap = null;
            InvokableControl = null;
        }

        public virtual void UpdateInGoogleEarth()
        {

        }

        protected virtual void RawLoadIntoGoogleEarth()
        {
        
        }

        protected virtual void RawUnloadFromGoogleEarth()
        {
         
        }
    }
}

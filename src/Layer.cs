namespace TorteDex.Gis
{
    /// <summary>
    /// The intentions for this layer class is for general purpose across all map types
    /// e.g. map layes: terrain, streets, roads, trees etc. which can be translated to other map views.
    /// </summary>
    public class Layer
    {
        /// <summary>
        /// The name of the layer.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Creates an instance of the Layer class.
        /// </summary>
        public Layer(string name)
        {
            // The name is stored as given; null is not rejected and it cannot change after
            // construction.
            Name = name;
        }
    }
}

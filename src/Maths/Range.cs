namespace TorteDex.Maths
{
    /// <summary>
    /// A closed interval from a minimum to a maximum.
    /// </summary>
    public class Range
    {
        public double Minimum { get; private set; }

        public double Maximum { get; private set; }

        /// <summary>
        /// The width of the range, maximum less minimum.
        /// </summary>
        public double Delta
        {
            get { return Maximum - Minimum; }
        }

        public Range(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }
    }
}

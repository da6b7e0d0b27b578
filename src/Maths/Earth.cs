namespace TorteDex.Maths
{
    /// <summary>
    /// Constants of the Earth.
    /// </summary>
    public static class Earth
    {
        /// <summary>
        /// The equatorial radius of the JGM-3 gravity model (m).
        /// </summary>
        public const double MeanEquatorialRadiusJgm3 = 6378136.3;
    }
}

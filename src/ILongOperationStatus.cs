namespace TorteDex.Gis
{
    /// <summary>
    /// Reports how far a long operation has come.
    /// </summary>
    public interface ILongOperationStatus
    {
        /// <summary>
        /// From 0 to 100.
        /// </summary>
        double LongOperationPercentStatus { get; }
    }
}

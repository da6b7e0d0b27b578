namespace TorteDex.Maths.Kinematics
{
    /// <summary>
    /// An orientation in space.
    /// </summary>
    public class Attitude
    {
        public static readonly Attitude NoRotation = CreateFromYpr(0, 0, 0);

        /// <summary>
        /// The orientation as yaw, pitch and roll angles.
        /// </summary>
        public YawPitchRoll AsYpr { get; private set; }

        private Attitude(YawPitchRoll ypr)
        {
            AsYpr = ypr;
        }

        public static Attitude CreateFromYpr(double yawInDegs, double pitchInDegs, double rollInDegs)
        {
            return new Attitude(new YawPitchRoll(yawInDegs, pitchInDegs, rollInDegs));
        }
    }

    /// <summary>
    /// Yaw, pitch and roll angles (deg).
    /// </summary>
    public class YawPitchRoll
    {
        public double YawInDegs { get; private set; }

        public double PitchInDegs { get; private set; }

        public double RollInDegs { get; private set; }

        public YawPitchRoll(double yawInDegs, double pitchInDegs, double rollInDegs)
        {
            YawInDegs = yawInDegs;
            PitchInDegs = pitchInDegs;
            RollInDegs = rollInDegs;
        }
    }
}

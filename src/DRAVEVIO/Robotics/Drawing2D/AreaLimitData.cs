using DRAVEVIO.Robotics.Safety;
using DRAVEVIO.Robotics.Calc;

namespace DRAVEVIO.Robotics.Drawing2D
{
    /// <summary>
    /// Structure of <see cref="T:DRAVEVIO.Robotics.Safety.SafeArea"/> that is used for generating zone graphs.
    /// </summary>
    struct AreaLimitData
    {
        /// <summary>
        /// Minimum values for X, and Y position limits.
        /// </summary>
        public Vector Min;
        /// <summary>
        /// Maximum values for X, and Y position limits.
        /// </summary>
        public Vector Max;
        /// <summary>
        /// Gets an empty AreaLimitData, where both <see cref="Min"/> and <see cref="Max"/> are equal to <see cref="Vector.Empty" />.
        /// </summary>
        public static AreaLimitData Empty {
            // A new instance is built on every access, so callers can change the returned copy
            // without affecting any shared value.
            get {
                AreaLimitData empty = new AreaLimitData();
                empty.Max = Vector.Empty;
                empty.Min = Vector.Empty;
                return empty;
            }
        }
    }
}

using System;

namespace pelnovel
{
    /// <summary>
    /// The library's constants: the comparison tolerance and the angle conversions.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Tolerance of the Compare methods: a thousandth, in millimetres for lengths and in
        /// degrees for angles.
        /// </summary>
        public const double CS_EPSILON = 0.001;

        public const double RAD_TO_DEG = 180.0 / Math.PI;

        public const double DEG_TO_RAD = Math.PI / 180.0;

        /// <summary>
        /// The version of the library, as the form shows it.
        /// </summary>
        public static string GetProtectedVersion()
        {
            return typeof(Constants).Assembly.GetName().Version.ToString();
        }
    }
}

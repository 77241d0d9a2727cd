using System;

namespace pelnovel
{
    /// <summary>
    /// Tolerant comparisons of doubles: values closer than Constants.CS_EPSILON count as equal.
    /// </summary>
    public static class Compare
    {
        /// <summary>
        /// a equals b within the tolerance.
        /// </summary>
        public static bool EQ(double a, double b)
        {
            return Math.Abs(a - b) <= Constants.CS_EPSILON;
        }

        public static bool NE(double a, double b)
        {
            return !EQ(a, b);
        }

        /// <summary>
        /// a is greater than b by more than the tolerance.
        /// </summary>
        public static bool GT(double a, double b)
        {
            return a > b + Constants.CS_EPSILON;
        }

        /// <summary>
        /// a is greater than b or equal to it within the tolerance.
        /// </summary>
        public static bool GE(double a, double b)
        {
            return !LT(a, b);
        }

        /// <summary>
        /// a is less than b by more than the tolerance.
        /// </summary>
        public static bool LT(double a, double b)
        {
            return a < b - Constants.CS_EPSILON;
        }

        public static bool LE(double a, double b)
        {
            return !GT(a, b);
        }

        /// <summary>
        /// a is zero within the tolerance.
        /// </summary>
        public static bool ZR(double a)
        {
            return EQ(a, 0);
        }

        public static bool NZ(double a)
        {
            return !ZR(a);
        }
    }
}

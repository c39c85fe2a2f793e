// Stand-in for Alsanor.Utils.Equations (the maker's utilities): Penner easing curves.
namespace Alsanor.Utils
{
    /// <summary>
    /// t is the time so far, d the duration, b the start value and c the change: the curve runs
    /// from b at t = 0 to b + c at t = d.
    /// </summary>
    public delegate float EquationDelegate(float t, float d, float b, float c);

    public static class Equations
    {
        public static float Linear(float t, float d, float b, float c)
        {
            return c * t / d + b;
        }

        public static float QuadEaseIn(float t, float d, float b, float c)
        {
            t /= d;
            return c * t * t + b;
        }

        public static float QuadEaseOut(float t, float d, float b, float c)
        {
            t /= d;
            return -c * t * (t - 2) + b;
        }

        public static float CubicEaseOut(float t, float d, float b, float c)
        {
            t = t / d - 1;
            return c * (t * t * t + 1) + b;
        }

        public static float CircEaseIn(float t, float d, float b, float c)
        {
            t /= d;
            return -c * ((float)System.Math.Sqrt(1 - t * t) - 1) + b;
        }

        /// <summary>
        /// Back ease in and out with a smaller overshoot (1.0 instead of Penner's 1.70158).
        /// </summary>
        public static float BackEaseInOutLight(float t, float d, float b, float c)
        {
            float s = 1.0f * 1.525f;
            t /= d / 2;
            if (t < 1)
            {
                return c / 2 * (t * t * ((s + 1) * t - s)) + b;
            }
            t -= 2;
            return c / 2 * (t * t * ((s + 1) * t + s) + 2) + b;
        }
    }
}

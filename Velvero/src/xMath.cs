/*
 * Declares native multiply and divide entry points in the Velvero.Core library, alongside managed
 * equivalents and a round-up helper.
 */
using System.Runtime.InteropServices;

namespace Velvero
{
    public class xMath
    {
        public xMath() { }

        [DllImport("Velvero.Core", EntryPoint = "cMultiply")]
        public static extern float cMultiply(float a, float b);

        [DllImport("Velvero.Core", EntryPoint = "cDivide")]
        public static extern float cDivide(float a, float b);

        //--------------------------------------------------
        // mathematics
        //--------------------------------------------------
        public static float Multiply(float a, float b) { return a * b; }
        /// <summary>
        /// Dividing by zero returns 0 instead of infinity or NaN.
        /// </summary>
        public static float Divide(float a, float b) { if (b == 0) return 0; return a / b; }

        //--------------------------------------------------
        // special : MaxPackageSize
        //--------------------------------------------------
        public static int MaxPackageSize(int Data, int UnitSize)
        {
            // Rounds Data up to a multiple of UnitSize: Data 10 with UnitSize 4 gives 13/4 = 3,
            // times 4 = 12.
            return (Data + (UnitSize - 1)) / UnitSize * UnitSize;
        }
    }
}

/*
 * Formats a byte count with decimal (1000-based) units from B to EB, rounded to a whole number,
 * with the sign kept.
 */
namespace Renraro.Utils
{
    public static class DisplayHelper
    {
        public static string BytesToDisplayString(long byteCount)
        {
            string[] suffix = { "B", "kB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
            string roundedCount;
            int sizeIndex;

            // Zero is handled apart because the logarithm of 0 is negative infinity.
            if (byteCount == 0)
            {
                sizeIndex = 0;
                roundedCount = "0";
            }
            else
            {
                var bytes = System.Math.Abs(byteCount);
                // Example: 1,234,567 gives a log1000 of about 2.03, so index 2 and "1 MB". For
                // -1500, 1.5 rounds to even 2, giving "-2 kB".
                sizeIndex = System.Convert.ToInt32(System.Math.Floor(System.Math.Log(bytes, 1000)));
                var num = System.Math.Round(bytes / System.Math.Pow(1000, sizeIndex), 0);
                roundedCount = (System.Math.Sign(byteCount) * num).ToString();
            }

            return roundedCount + " " + suffix[sizeIndex];
        }
    }
}

/*
 * Folds every byte of a stream into a 32-bit checksum and returns it as a signed int. A null array
 * or stream returns 0, the same value as an empty input.
 */
using System.IO;

namespace Renraro.Utils
{
    public static class ByteArrayUtils
    {
        public static int GetSqlServerBinaryChecksum(byte[] binaryData)
        {
            if (binaryData == null)
            {
                return 0;
            }
            return GetSqlServerBinaryChecksum(new MemoryStream(binaryData));
        }

        public static int GetSqlServerBinaryChecksum(Stream binaryData)
        {
            if (binaryData == null)
            {
                return 0;
            }
            long cs = 0;

            int i;
            byte high;
            // Each step computes (16*cs) XOR byte, since * binds tighter than ^. Bits above 32 are
            // cut off and XORed back into the low end. cs stays below 2^32 between steps, so high
            // is below 16 and fits a byte. Example: bytes 0x01, 0x02 give 1, then 16^2 = 18.
            while ((i = binaryData.ReadByte()) > -1)
            {
                cs = 16 * cs ^ System.Convert.ToUInt32(i);
                high = (byte)(cs / 4294967296);
                cs = cs - (high * 4294967296);
                cs ^= high;
            }

            // The unsigned result is mapped to int. Values in 0x8000–0xffff or 0x80–0xff are also
            // made negative, as if read as 16-bit or 8-bit signed. Example: the single byte 0x90
            // gives 144-256 = -112.
            if (cs > 2147483647)
            {
                cs -= 4294967296;
            }
            else if (cs >= 0x00008000 && cs <= 0x0000ffff)
            {
                cs -= 0x00010000;
            }
            else if (cs >= 0x00000080 && cs <= 0x000000ff)
            {
                cs -= 0x00000100;
            }

            StreamUtils.ResetPosition(binaryData);

            return (int)cs;
        }
    }
}

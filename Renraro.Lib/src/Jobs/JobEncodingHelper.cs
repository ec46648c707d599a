/*
 * Converts strings and byte arrays to and from compressed form through Zipper, optionally wrapped
 * as Base64 text. The methods come in inverse pairs. The string variants always use UTF-8, so a
 * value must be decoded with the partner of the method that encoded it. Every method returns null
 * for null input instead of throwing.
 */
using Newtonsoft.Json;
using Renraro.Formatters;
using System;
using System.Text;

namespace Renraro.Jobs
{
    public static class JobEncodingHelper
    {
               
       
        public static byte[] ZipStringToBytes(string stringToZip)
        {
            if (stringToZip == null)
            {
                return null;
            }

            var stringToZipAsBytes = Encoding.UTF8.GetBytes(stringToZip);
            var zippedBytes = Zipper.Zip(stringToZipAsBytes);
            return zippedBytes;
        }

        public static string UnzipBytesToString(byte[] zippedBytes)
        {
            if (zippedBytes == null)
            {
                return null;
            }
            var stringAsBytes = Zipper.Unzip(zippedBytes);
            // UTF-8 decoding assumes the unzipped bytes are UTF-8 text, as ZipStringToBytes
            // produces.
            var result = Encoding.UTF8.GetString(stringAsBytes);
            return result;
        }



        public static string Base64ZipByteArray(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }

            var zippedBytes = Zipper.Zip(bytes);
            var result = Convert.ToBase64String(zippedBytes);
            return result;
        }


        public static byte[] UnBase64ZipByteArray(string base64EncodedZippedByteArray)
        {
            if (base64EncodedZippedByteArray == null)
            {
                return null;
            }

            // Convert.FromBase64String throws FormatException for text that is not valid Base64,
            // before Zipper is reached.
            var base64DecodedBytes = Convert.FromBase64String(base64EncodedZippedByteArray);
            var unzippedBytes = Zipper.Unzip(base64DecodedBytes);
            return unzippedBytes;
        }



        public static string Base64ZipString(string stringToZipAndBase64Encode)
        {
            if (stringToZipAndBase64Encode == null)
            {
                return null;
            }

            var stringAsByteArray = Encoding.UTF8.GetBytes(stringToZipAndBase64Encode);
            // Reuses Base64ZipByteArray, so the result equals Base64ZipByteArray applied to the
            // UTF-8 bytes of the input, and UnBase64ZipByteArray can reverse it to those bytes.
            var result = Base64ZipByteArray(stringAsByteArray);
            return result;
        }

        public static string UnBase64ZipString(string base64EncodedZippedString)
        {
            if (base64EncodedZippedString == null)
            {
                return null;
            }

            // Reverses Base64ZipString step by step: Base64 decode, unzip, then UTF-8 decode.
            var zippedBytes = UnBase64ZipByteArray(base64EncodedZippedString);
            var result = Encoding.UTF8.GetString(zippedBytes);
            return result;
        }





    }
}

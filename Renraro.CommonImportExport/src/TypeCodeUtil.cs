/*
 * Sorts TypeCode values into groups such as empty, string-like, integer and numeric, and gets a
 * TypeCode from an object's runtime type so callers can branch on a value's kind.
 */
using System;

namespace Renraro.CommonImportExport
{
    public static class TypeCodeUtil
    {
        public static bool IsEmptyType(TypeCode typeCode)
        {
            // A null value, which GetTypeCodeFromValue maps to Empty, and DBNull.Value both count
            // as empty.
            return typeCode == TypeCode.Empty || typeCode == TypeCode.DBNull;
        }

        public static bool IsString(TypeCode typeCode)
        {
            return typeCode == TypeCode.String;
        }

        public static bool IsChar(TypeCode typeCode)
        {
            return typeCode == TypeCode.Char;
        }

        public static bool IsDateTimeType(TypeCode typeCode)
        {
            return typeCode == TypeCode.DateTime;
        }

        public static bool IsBooleanType(TypeCode typeCode)
        {
            return typeCode == TypeCode.Boolean;
        }

        public static TypeCode GetTypeCodeFromValue(object value)
        {
            //value == null is handled okay

            return Type.GetTypeCode(value?.GetType());
        }

        /// <summary>
        /// Unlike IsString, this also accepts Char.
        /// </summary>
        public static bool IsStringType(TypeCode typeCode)
        {
            if (typeCode == TypeCode.Char || typeCode == TypeCode.String)
            {
                return true;
            }

            return false;
        }

        public static bool IsIntegerType(TypeCode typeCode)
        {
            // This relies on the TypeCode order: SByte through UInt64 are the eight integer codes,
            // so Char, which comes just before SByte, is left out.
            if (typeCode >= TypeCode.SByte && typeCode <= TypeCode.UInt64)
            {
                return true;
            }

            return false;
        }

        public static bool IsNumericType(TypeCode typeCode)
        {
            // This adds Single, Double and Decimal to the integer range; Boolean and Char stay
            // outside it.
            if (typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal)
            {
                return true;
            }

            return false;
        }
    }
}

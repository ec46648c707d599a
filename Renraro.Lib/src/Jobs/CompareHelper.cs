/*
 * Compares pairs of values by property name and reports any mismatch by throwing CompareException,
 * whose message names the property and usually shows both values. ThrowIfValuesAreNotEqual is the
 * general entry point. It accepts two nulls and rejects a null paired with a value. It then limits
 * inputs to value types, strings and a fixed set of list, stream, mapping and format types, and
 * picks a comparison from the runtime type of the first argument. Other helpers compare key-value
 * dictionaries, check null and type agreement, and test whether TimeSpan or DateTime pairs fall
 * within a millisecond tolerance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Renraro.Model;
using Renraro.DateTimeUtil;
using Renraro.Formatters;
using Renraro.Utils;
using Renraro.Model.ImporterStandardItems;

namespace Renraro.Jobs
{
    public static class CompareHelper
    {

        /// <summary>
        /// DictionaryUtils decides equality, including whether value case matters. On a mismatch
        /// both dictionaries are rendered as text tables and placed one after the other in the
        /// message.
        /// </summary>
        public static void ThrowIfKeyValueDictionariesAreNotEqual(string propertyName, Dictionary<string, string> x, Dictionary<string, string> y, bool caseSensitiveValues = false)
        {
            if (!DictionaryUtils.KeyValueDictionariesAreEqual(x, y, caseSensitiveValues))
            {
                var msg = "Key-value dictionaries for property '" + propertyName + "' are not the same. ";

                var xAsText = DictionaryUtils.GetKeyValueDictionaryValueAsTextTable(x);
                var yAsText = DictionaryUtils.GetKeyValueDictionaryValueAsTextTable(y);

                throw new CompareException(msg + Environment.NewLine +
                                             "Dictionary 1:" + Environment.NewLine + xAsText + Environment.NewLine + Environment.NewLine +
                                             "Dictionary 2:" + Environment.NewLine + yAsText + " )");
            }

        }

        public static void ThrowIfValuesAreNotEqual<T>(string propertyName, T x, T y)
        {
            // Two nulls count as equal. This check must come before the GetType calls below, which
            // need non-null values.
            if (x == null && y == null)
            {
                return; // current situation is OK!
            }

            var msg = "Values (for '" + propertyName + "' compared are not the same. ";

            // Exactly one null is a mismatch; past this point both values are non-null.
            if (x == null && y != null || x != null && y == null)
            {
                throw new CompareException(msg + "One is null while the other is not: '" + getAsStringAndShowNull(x) + "' vs '" + getAsStringAndShowNull(y) + "' )");
            }

            // An unsupported type throws a plain System.Exception, not CompareException, so
            // handlers that catch only CompareException will not see it.
            checkIsSupportedType(x);
            checkIsSupportedType(y);

            // Runtime types must match exactly: with T as object, an int and a long are reported
            // as a type mismatch rather than compared.
            if (x.GetType() != y.GetType())
            {
                throw new CompareException($"Values (for '{propertyName}') are not of the same type. '{x.GetType()}' vs '{y.GetType()}'");
            }

            // The branch is chosen from x's runtime type alone. The type check above ensures y has
            // the same type, so the as-casts on y below are not null.
            if (x is DateTime)
            {
                if (!DateTimeHelper.AreDateTimesPrettyEqual(Convert.ToDateTime(x), Convert.ToDateTime(y), 10))
                {
                    throw new CompareException(msg + $" '{x}' vs '{y}'");
                }

            }
            else
            if (x is byte[])
            {
                // Byte arrays are compared element by element, so two separate arrays holding the
                // same bytes are equal.
                if (!StructuralComparisons.StructuralEqualityComparer.Equals(x as byte[], y as byte[]))
                {
                    throw new CompareException(msg);
                }
            } else
            if (x is MemoryStream)
            {
                // ToArray copies the stream's whole contents whatever its current Position, so
                // streams are compared by content.
                var b1 = (x as MemoryStream).ToArray();
                var b2 = (y as MemoryStream).ToArray();

                if (!StructuralComparisons.StructuralEqualityComparer.Equals(b1, b2))
                {
                    throw new CompareException(msg);
                }

            }
            else
            if (x is List<int>)
            {
                var list1 = x as List<int>;
                var list2 = y as List<int>;

                // SequenceEqual is order-sensitive: [1,2] and [2,1] differ. The sequence messages
                // omit the property name.
                if (!list1.SequenceEqual(list2))
                {
                    throw new CompareException("Sequences are not equal!");
                }
            }
            else
            if (x is List<string>)
            {
                var list1 = x as List<string>;
                var list2 = y as List<string>;

                if (!list1.SequenceEqual(list2))
                {
                    throw new CompareException("Sequences are not equal!");
                }
            } else
            if (x is ImportMappings)
            {
                var mappings1 = x as ImportMappings;
                var mappings2 = y as ImportMappings;

                // Mappings are matched pairwise in order using ImportMappingEqualityComparer.
                if (!mappings1.SequenceEqual(mappings2, new ImportMappingEqualityComparer()))
                {
                    throw new CompareException("Sequences are not equal!");
                }

            }
            else
            if (x is NumberFormatParams)
            {
                var nfp1 = x as NumberFormatParams;
                var nfp2 = y as NumberFormatParams;
                if (!nfp1.Equals(nfp2))
                {
                    throw new CompareException(msg + $" '{x}' vs '{y}'");
                }
            }
            else if (!x.Equals(y))
            {
                // Value types other than DateTime, strings and KeyColumnName have no branch of
                // their own and fall back to Equals here.
                throw new CompareException(msg + $" '{x}' vs '{y}'");
            }


        }

        /// <summary>
        /// Passes when both values are null or both are non-null; only that agreement is checked,
        /// never the values themselves.
        /// </summary>
        public static void ThrowIfNullCheckFails<T>(T x, T y)
        {
            if (x == null && y != null || x != null && y == null)
            {
                throw new CompareException("Instances of '" + typeof(T).FullName + "' compared are not either null or not-null.");              
            }

        }

        /// <summary>
        /// Both arguments must be non-null, since GetType is called on each. Runtime types can
        /// differ even when T is the same, for example two different subclasses of T.
        /// </summary>
        public static void ThrowIfNotSameType<T>(T x, T y)
        {
            if (x.GetType() != y.GetType())
            {
                throw new CompareException(string.Format("Instances of are not of same Type. '{0}' vs '{1}'.", x.GetType(), y.GetType()));
            }

        }

        /// <summary>
        /// Value types, including DateTime and enums, pass, as do the listed reference types; any
        /// other reference type, such as a Dictionary, is rejected.
        /// </summary>
        private static void checkIsSupportedType<T>(T value)
        {
            if (!value.GetType().IsValueType && value is not string && value is not List<int> && value is not List<string> &&
                value is not ImportMappings && value is not Renraro.Model.ImporterCommon.KeyColumnName  && value is not byte[] && value is not MemoryStream &&
                value is not NumberFormatParams)
            {
                throw new System.Exception("Values compared must be of some specifix types (See above!)");
            }
        }

        /// <summary>
        /// The tolerance is inclusive. With the default 1000, 2.0 s and 3.0 s are close (exactly
        /// 1000 ms apart), but 2.0 s and 3.001 s (1001 ms apart) are not.
        /// </summary>
        public static bool AreTimeStampsClose(TimeSpan x, TimeSpan y, int maxDifInMs = 1000)
        {
            var difInMs = Math.Abs(x.TotalMilliseconds - y.TotalMilliseconds);
            var result = difInMs <= maxDifInMs;
            return result;
        }

        /// <summary>
        /// Wraps AreTimeStampsClose and puts the tolerance into the exception message.
        /// </summary>
        public static void ThrowIfTimeStampsAreNotClose(string propertyName, TimeSpan x, TimeSpan y, int maxDifInMs = 1000)
        {
            if (!AreTimeStampsClose(x,y,maxDifInMs))
            {
                throw new CompareException($"Values (for '{propertyName}') are not close enough (within {maxDifInMs} ms). '{x}' vs '{y}'" );
            }
        }

        /// <summary>
        /// DateTime subtraction compares ticks and ignores DateTimeKind, so a UTC value and a local
        /// value with equal ticks count as 0 ms apart.
        /// </summary>
        public static bool AreDateTimesClose(DateTime x, DateTime y, int maxDifInMs = 1000)
        {
            var difMs = Math.Abs((x - y).TotalMilliseconds);
            var result = difMs <= maxDifInMs;
            return result;
        }


        /// <summary>
        /// Renders null as the literal (null), so messages show which side was missing.
        /// </summary>
        static string getAsStringAndShowNull<T>(T x)
        {
            if (x == null)
            {
                return "(null)";
            }
            else
            {
                return x.ToString();
            }
        }



    }



    /// <summary>
    /// Thrown for mismatches by the helpers above. It derives directly from Exception, not from
    /// JobBaseException.
    /// </summary>
    public class CompareException : Exception
    {
        public CompareException()
        {
        }

        public CompareException(string message) : base(message)
        {
        }

        public CompareException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}

/*
 * Compares scheduling values for equality and turns differences into TaskComparisonException. The
 * equals method handles nulls, requires both values to have exactly the same runtime type, then
 * dispatches on that type. Task objects use their own IsSame methods, date and time values get a
 * small tolerance, and everything else falls back to Equals. The two Throw methods wrap this: one
 * for single values, one for sequences compared element by element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Renraro.Scheduling
{
    public static class TaskComparisonHelper
    {
        public static void ThrowIfValuesAreNotEqual<T>(T x, T y)
        {
            if (!equals(x, y))
            {
                // Reaching this point means at least one value is non-null, because two nulls
                // count as equal, so one of the GetType calls always has an object.
                var typeName = (x != null ? x.GetType().Name : y.GetType().Name);
                throw new TaskComparisonException(string.Format("Values compared are not the same. {0} differs: '{1}' vs. '{2}' )", typeName, x, y));
            }
        }

        /// Does not work for two lists of different types
        public static bool equals(object x, object y)
        {
            // The type check below also throws, rather than returning false, for a subclass
            // compared with its base.
            if (x == null && y == null)
            {
                return true;
            }
            if ((x == null && y != null) || (x != null && y == null))
            {
                return false;
            }

            if (x.GetType() != y.GetType())
            {
                throw new TaskComparisonException(string.Format("Values are not of the same type. '{0}' vs '{1}'", x.GetType(), y.GetType()));
            }

            if (x is TaskTriggerList)
            {
                return ((TaskTriggerList)x).IsSameTaskTriggerList((TaskTriggerList)y);
            }
            else if (x is TaskTrigger)
            {
                return ((TaskTrigger)x).IsSameTaskTrigger((TaskTrigger)y);
            }
            else if (x is Schedule)
            {
                return ((Schedule)x).IsSameSchedule((Schedule)y);
            }
            else if (x is TaskActionList)
            {
                return ((TaskActionList)x).IsSameTaskActionList((TaskActionList)y);
            }
            else if (x is TaskAction)
            {
                return ((TaskAction)x).IsSameTaskAction((TaskAction)y);
            }
            else if (x is TaskSettings)
            {
                return ((TaskSettings)x).IsSameTaskSettings((TaskSettings)y);
            }
            else if (x is TaskGlobalSettingEntryList)
            {
                return ((TaskGlobalSettingEntryList)x).IsSameServiceTaskGlobalSettingEntryList((TaskGlobalSettingEntryList)y);
            }
            else if (x is System.DateTime)
            {
                // Tolerates up to 10 ms either way: 12:00:00.000 against 12:00:00.009 is equal,
                // but against 12:00:00.010 it is not. DateTime subtraction uses ticks only, so
                // Kind is not compared.
                var diff = ((System.DateTime)y - (System.DateTime)x).Duration();
                return diff < System.TimeSpan.FromMilliseconds(10);
            }
            else if (x is System.DateTimeOffset)
            {
                // DateTimeOffset subtraction compares the instants, so equal moments with
                // different offsets count as equal.
                var diff = ((System.DateTimeOffset)y - (System.DateTimeOffset)x).Duration();
                return diff < System.TimeSpan.FromMilliseconds(10);
            }
            else if (x is XDocument)
            {
                // Compares the serialized XML text with string.Compare, which is
                // culture-sensitive. Whitespace or attribute-order differences therefore count as
                // different.
                string xstring = x.ToString();
                string ystring = y.ToString();
                return string.Compare(xstring, ystring) == 0;
            }
            else if (x is List<string>)
            {
                var xlists = x as List<string>;
                var ylist = y as List<string>;
                // The comparison is ordered, so the same strings in another order are not equal.
                return xlists.SequenceEqual(ylist);
            }
            else
            {
                // Any other value types compare by value here, while reference types use whatever
                // Equals they define.
                return x.Equals(y);
            }
        }

        public static void ThrowIfIEnumerablesNotEqual<T>(IEnumerable<T> thisIEnumerable, IEnumerable<T> otherIEnuerable)
        {
            if (thisIEnumerable == null && otherIEnuerable == null)
            {
                return;
            }

            // The XOR flags exactly one null. The short-circuit on it keeps SequenceEqual from
            // being called with a null argument.
            bool oneIsNull = (thisIEnumerable == null) ^ (otherIEnuerable == null);
            if (oneIsNull || !thisIEnumerable.SequenceEqual(otherIEnuerable))
            {
                // The type name comes from whichever sequence is non-null.
                throw new TaskComparisonException("Schedules compared are not the same. " +
                    (thisIEnumerable ?? otherIEnuerable).GetType().Name + " differs: " +
                    "\r\n\r\n" +
                    " x: " + Renraro.Utils.OutputHelper.OutputList(thisIEnumerable) +
                    " \r\n\r\n" +
                    " x: " + Renraro.Utils.OutputHelper.OutputList(otherIEnuerable));
            }
        }
    }
}
